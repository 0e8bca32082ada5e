using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'size' of a String: its number of characters.
  /// </summary>
  public class OclStringSize : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'size' operation; a null string has size 0.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      string s = (string)Support.ConvertElement(Support.StringType, oclParameters.Values[0].Element);
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, s == null ? 0 : s.Length));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("size", new IOclType[] { Support.StringType }, Support.IntegerType);
    }
  }
}
