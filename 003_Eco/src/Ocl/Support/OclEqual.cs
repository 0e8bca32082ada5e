using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operator '=': two values that can be compared (objects, simple values, types, a
  /// nullable value and nil) are equal by value; numbers of different types compare by value (1 =
  /// 1.0); two nulls are equal.
  /// </summary>
  public class OclEqual : OclOperationBase
  {
    /// <summary>
    /// Evaluate the '=' operation; two type literals are equal when they name the same classifier.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      if (oclParameters.Values[0].OclType.IsSameType(Support.TypeType) && oclParameters.Values[1].OclType.IsSameType(Support.TypeType))
        Support.MakeNewBoolean(oclParameters.Result, oclParameters.Values[0].ClassifierValue == oclParameters.Values[1].ClassifierValue);
      else
        Support.MakeNewBoolean(oclParameters.Result, OclValueHelper.ValuesEqual(oclParameters.Values[0].Element, oclParameters.Values[1].Element));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("=", new IOclType[] { Support.AnyType, Support.AnyType }, OclResultTypeDeduceMethod.CommonMatch);
      IsInfix = true;
      IsDotNotation = false;
    }
  }
}
