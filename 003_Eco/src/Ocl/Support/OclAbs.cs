using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'abs': the absolute value of a number, of the number's own type.
  /// </summary>
  public class OclAbs : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'abs' operation; null gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      object value = OclValueHelper.ValueOf(oclParameters.Values[0].Element);
      object result;
      if (value == null)
        result = null;
      else if (value is int)
        result = Math.Abs((int)value);
      else if (value is long)
        result = Math.Abs((long)value);
      else if (value is decimal)
        result = Math.Abs((decimal)value);
      else
        result = Math.Abs(OclValueHelper.ToDouble(value));
      if (result == null)
        oclParameters.Result.SetReferenceElement(null);
      else
        oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(oclParameters.Result.OclType, result));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("abs", new IOclType[] { Support.RealType }, OclResultTypeDeduceMethod.TypeOfFirstArg);
    }
  }
}
