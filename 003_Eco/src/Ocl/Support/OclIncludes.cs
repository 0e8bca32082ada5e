using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'includes(x)' of a collection: whether an element equals x.
  /// </summary>
  public class OclIncludes : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'includes' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      Support.MakeNewBoolean(oclParameters.Result, OclValueHelper.Contains(OclValueHelper.ElementsOf(Support, oclParameters.Values[0]), oclParameters.Values[1].Element));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("includes", new IOclType[] { Support.ListType, Support.AnyType }, Support.BooleanType);
    }
  }
}
