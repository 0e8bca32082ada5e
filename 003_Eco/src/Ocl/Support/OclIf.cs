using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL construct 'if c then a else b endif'. Its type is the common type of the two branches
  /// (Integer and Real give Real). The evaluator evaluates only the branch it takes and does not
  /// call this Evaluate; it chooses the same way.
  /// </summary>
  public class OclIf : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'if' operation: the value of the branch that the condition selects (a null
    /// condition selects the else branch).
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IOclValue branch = OclValueHelper.IsTrue(oclParameters.Values[0].Element) ? oclParameters.Values[1] : oclParameters.Values[2];
      oclParameters.Result.SetReferenceElement(branch.Element);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("if", new IOclType[] { Support.BooleanType, Support.AnyType, Support.AnyType }, OclResultTypeDeduceMethod.Common2MinesForPoints);
      IsDotNotation = false;
    }
  }
}
