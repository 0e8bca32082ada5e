using System;
using System.Text.RegularExpressions;
using Eco.FrameworkImpl.Ocl;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operations 'sqlLike(pattern)' and 'sqlLikeCaseInsensitive(pattern)' of a String:
  /// whether it matches an SQL LIKE pattern, % standing for any characters and _ for one, with
  /// the regular expression options given (IgnoreCase for the second).
  /// </summary>
  public class OclSqlLike : OclOperationBase
  {
    private readonly string m_Name;
    private readonly RegexOptions m_Options;

    public OclSqlLike(string name, RegexOptions options)
    {
      m_Name = name;
      m_Options = options;
    }

    /// <summary>
    /// Evaluate the operation; a null string or pattern gives false.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      string s = (string)Support.ConvertElement(Support.StringType, oclParameters.Values[0].Element);
      string pattern = (string)Support.ConvertElement(Support.StringType, oclParameters.Values[1].Element);
      bool result = (s != null) && (pattern != null)
        && Regex.IsMatch(s, SymbolImplementationUtils.FixSQLRegExp(pattern), m_Options);
      Support.MakeNewBoolean(oclParameters.Result, result);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(m_Name, new IOclType[] { Support.StringType, Support.StringType }, Support.BooleanType);
    }
  }
}
