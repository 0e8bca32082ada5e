namespace Eco.Ocl.Support
{
  #region Using directives
  using System;
  using Eco.ObjectRepresentation;
  #endregion

  /// <summary>
  /// Implementation of the operation 'DateTime.time'.
  /// </summary>
  public class DateTimeTime: OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'DateTime.time' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      // Returns the local time elapsed since midnight as a TimeSpan, read again on each
      // evaluation.
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, DateTime.Now.TimeOfDay));
    }

    /// <summary>
    /// Initialize the 'DateTime.time' operation.
    /// </summary>
    protected override void Init()
    {
      InternalInit("time", new IOclType[] { Support.DateTimeType }, Support.TimeSpanType);
      // Called on the DateTime type, so no instance operand is evaluated.
      IsTypeOperation = true;
    }
  }
}
