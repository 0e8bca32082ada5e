using System;
using System.Globalization;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'toLower' of a String, in the current culture.
  /// </summary>
  public class OclToLower : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'toLower' operation; null gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      string s = (string)Support.ConvertElement(Support.StringType, oclParameters.Values[0].Element);
      if (s == null)
        oclParameters.Result.SetReferenceElement(null);
      else
        oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, s.ToLower(CultureInfo.CurrentCulture)));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("toLower", new IOclType[] { Support.StringType }, Support.StringType);
    }
  }
}
