using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operator 'not' on a Boolean.
  /// </summary>
  public class OclNot : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'not' operation; not null is true.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      Support.MakeNewBoolean(oclParameters.Result, !OclValueHelper.IsTrue(oclParameters.Values[0].Element));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("not", new IOclType[] { Support.BooleanType }, Support.BooleanType);
      IsDotNotation = false;
    }
  }
}
