using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operator 'implies' on Booleans: false only for true implies false. The evaluator
  /// leaves the second operand unevaluated when the first is false.
  /// </summary>
  public class OclImplies : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'implies' operation; a null operand counts as false.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      bool a = OclValueHelper.IsTrue(oclParameters.Values[0].Element);
      bool b = OclValueHelper.IsTrue(oclParameters.Values[1].Element);
      Support.MakeNewBoolean(oclParameters.Result, !a || b);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("implies", new IOclType[] { Support.BooleanType, Support.BooleanType }, Support.BooleanType);
      IsInfix = true;
      IsDotNotation = false;
    }
  }
}
