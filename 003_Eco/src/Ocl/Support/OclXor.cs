using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operator 'xor' on Booleans: true when exactly one operand is true.
  /// </summary>
  public class OclXor : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'xor' operation; a null operand counts as false.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      bool a = OclValueHelper.IsTrue(oclParameters.Values[0].Element);
      bool b = OclValueHelper.IsTrue(oclParameters.Values[1].Element);
      Support.MakeNewBoolean(oclParameters.Result, a != b);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("xor", new IOclType[] { Support.BooleanType, Support.BooleanType }, Support.BooleanType);
      IsInfix = true;
      IsDotNotation = false;
    }
  }
}
