namespace Eco.Ocl.Support
{
  #region Using directives
  using System;
  using Eco.ObjectRepresentation;
  #endregion

  /// <summary>
  /// Implementation of the operation 'DateTime::date'.
  /// </summary>
  public class DateTimeDate : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'DateTime::date' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      // Uses the local clock and drops the time part, so each evaluation can differ; the operand
      // is a type, not a value.
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, DateTime.Now.Date));
    }

    /// <summary>
    /// Initialize the 'DateTime::date' operation.
    /// </summary>
    protected override void Init()
    {
      InternalInit("date", new IOclType[] { Support.DateTimeType }, Support.DateTimeType);
      // Marks this as an operation called on the DateTime type itself rather than on an instance.
      IsTypeOperation = true;
    }
  }
}
