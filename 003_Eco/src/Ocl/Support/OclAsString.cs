using System;
using System.Globalization;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'asString' of any value: its text in the current culture; a null value gives
  /// the empty string.
  /// </summary>
  public class OclAsString : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'asString' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      object value = OclValueHelper.ValueOf(oclParameters.Values[0].Element);
      string s = value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, s));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("asString", new IOclType[] { Support.AnyType }, Support.StringType);
    }
  }
}
