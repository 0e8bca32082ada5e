using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'hour' of a DateTime, as an Integer.
  /// </summary>
  public class OclDateTimeHour : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'hour' operation; null gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      object value = Support.ConvertElement(Support.DateTimeType, oclParameters.Values[0].Element);
      if (value == null)
        oclParameters.Result.SetReferenceElement(null);
      else
        oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, ((DateTime)value).Hour));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("hour", new IOclType[] { Support.DateTimeType }, Support.IntegerType);
    }
  }
}
