using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// An OCL operation of a String that gives a String made from it (such as 'toUpper' and
  /// 'toLower', in the current culture); the name and the conversion are given to the constructor.
  /// </summary>
  public class OclStringConversion : OclOperationBase
  {
    private readonly string m_OperationName;
    private readonly Func<string, string> m_Conversion;

    /// <summary>
    /// An operation of the name that gives the conversion of a String.
    /// </summary>
    /// <param name="name">The operation's name, e.g. "toUpper"</param>
    /// <param name="conversion">The conversion of a (not null) String</param>
    public OclStringConversion(string name, Func<string, string> conversion)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      if (conversion == null)
        throw new ArgumentNullException("conversion");
      m_OperationName = name;
      m_Conversion = conversion;
    }

    /// <summary>
    /// Evaluate the operation; null gives null.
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
        oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, m_Conversion(s)));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(m_OperationName, new IOclType[] { Support.StringType }, Support.StringType);
    }
  }
}
