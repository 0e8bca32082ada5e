using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'isNull' of any value: whether it is null (an empty link, a null attribute).
  /// </summary>
  public class OclIsNull : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'isNull' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      Support.MakeNewBoolean(oclParameters.Result, OclValueHelper.ValueOf(oclParameters.Values[0].Element) == null);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("isNull", new IOclType[] { Support.AnyType }, Support.BooleanType);
    }
  }
}
