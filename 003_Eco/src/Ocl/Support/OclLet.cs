using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL construct 'let v = x in e', whose one argument is its body e (the variable and its
  /// value are held by the let node). Its type is the body's.
  /// </summary>
  public class OclLet : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'let' operation: the value of its body, which the evaluator computes with the
    /// variable bound.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      oclParameters.Result.SetReferenceElement(oclParameters.Values[0].Element);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("let", new IOclType[] { Support.AnyType }, OclResultTypeDeduceMethod.TypeOfFirstArg);
      IsDotNotation = false;
    }
  }
}
