using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operator '&lt;&gt;', the negation of '='.
  /// </summary>
  public class OclNotEqual : OclOperationBase
  {
    /// <summary>
    /// Evaluate the '&lt;&gt;' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      if (oclParameters.Values[0].OclType.IsSameType(Support.TypeType) && oclParameters.Values[1].OclType.IsSameType(Support.TypeType))
        Support.MakeNewBoolean(oclParameters.Result, oclParameters.Values[0].ClassifierValue != oclParameters.Values[1].ClassifierValue);
      else
        Support.MakeNewBoolean(oclParameters.Result, !OclValueHelper.ValuesEqual(oclParameters.Values[0].Element, oclParameters.Values[1].Element));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("<>", new IOclType[] { Support.AnyType, Support.AnyType }, OclResultTypeDeduceMethod.CommonMatch);
      IsInfix = true;
      IsDotNotation = false;
    }
  }
}
