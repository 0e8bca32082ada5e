using System;
using System.Globalization;
using Eco.FrameworkImpl.Ocl;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'substring(lower, upper)' of a String: the characters from position lower to
  /// position upper, both included, the first character being at position 1. Positions outside the
  /// string are an error.
  /// </summary>
  public class OclSubstring : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'substring' operation; a null string gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      string s = (string)Support.ConvertElement(Support.StringType, oclParameters.Values[0].Element);
      if (s == null)
      {
        oclParameters.Result.SetReferenceElement(null);
        return;
      }
      int lower = Support.GetAsInteger(oclParameters.Values[1]);
      int upper = Support.GetAsInteger(oclParameters.Values[2]);
      if ((lower < 1) || (upper > s.Length) || (upper < lower - 1))
        throw new EBoldOCLError(string.Format(CultureInfo.InvariantCulture, "substring({0}, {1}) is outside the string \"{2}\"", lower, upper, s));
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, s.Substring(lower - 1, upper - lower + 1)));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("substring", new IOclType[] { Support.StringType, Support.IntegerType, Support.IntegerType }, Support.StringType);
    }
  }
}
