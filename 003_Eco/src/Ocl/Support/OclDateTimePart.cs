using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// An OCL operation that gives a part of a DateTime (its year, month, day, hour, minute or
  /// second) as an Integer; the name and the part are given to the constructor.
  /// </summary>
  public class OclDateTimePart : OclOperationBase
  {
    private readonly string m_OperationName;
    private readonly Func<DateTime, int> m_Part;

    /// <summary>
    /// An operation of the name that gives the part of a DateTime that part picks.
    /// </summary>
    /// <param name="name">The operation's name, e.g. "year"</param>
    /// <param name="part">The part of the DateTime, e.g. d =&gt; d.Year</param>
    public OclDateTimePart(string name, Func<DateTime, int> part)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      if (part == null)
        throw new ArgumentNullException("part");
      m_OperationName = name;
      m_Part = part;
    }

    /// <summary>
    /// Evaluate the operation; null gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      object value = Support.ConvertElement(Support.DateTimeType, oclParameters.Values[0].Element);
      if (value == null)
        oclParameters.Result.SetReferenceElement(null);
      else
        oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, m_Part((DateTime)value)));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(m_OperationName, new IOclType[] { Support.DateTimeType }, Support.IntegerType);
    }
  }
}
