using System;
using System.Text.RegularExpressions;
using Eco.FrameworkImpl.Ocl;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'sqlLike(pattern)' of a String: whether it matches an SQL LIKE pattern, %
  /// standing for any characters and _ for one, without regard to case.
  /// </summary>
  public class OclSqlLike : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'sqlLike' operation; a null string or pattern gives false.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      string s = (string)Support.ConvertElement(Support.StringType, oclParameters.Values[0].Element);
      string pattern = (string)Support.ConvertElement(Support.StringType, oclParameters.Values[1].Element);
      bool result = (s != null) && (pattern != null)
        && Regex.IsMatch(s, SymbolImplementationUtils.FixSQLRegExp(pattern), RegexOptions.IgnoreCase);
      Support.MakeNewBoolean(oclParameters.Result, result);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("sqlLike", new IOclType[] { Support.StringType, Support.StringType }, Support.BooleanType);
    }
  }
}
