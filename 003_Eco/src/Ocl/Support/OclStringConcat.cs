using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'concat' of two Strings.
  /// </summary>
  public class OclStringConcat : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'concat' operation; a null string counts as empty.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      string a = (string)Support.ConvertElement(Support.StringType, oclParameters.Values[0].Element);
      string b = (string)Support.ConvertElement(Support.StringType, oclParameters.Values[1].Element);
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, a + b));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("concat", new IOclType[] { Support.StringType, Support.StringType }, Support.StringType);
    }
  }
}
