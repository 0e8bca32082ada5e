using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The operator ';' of the action language: both sides are evaluated in turn, and the value is
  /// the second's.
  /// </summary>
  public class OclSequenceOperation : OclOperationBase
  {
    /// <summary>
    /// Evaluate the ';' operation: the value of the second expression.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      oclParameters.Result.SetReferenceElement(oclParameters.Values[1].Element);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(";", new IOclType[] { Support.AnyType, Support.AnyType }, OclResultTypeDeduceMethod.LargestTypeOfLast2);
      IsInfix = true;
      IsDotNotation = false;
    }
  }
}
