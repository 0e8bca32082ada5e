using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// An infix OCL operator of a DateTime and a TimeSpan that gives a DateTime ('+': that much
  /// later, '-': that much earlier); the name and the computation are given to the constructor.
  /// </summary>
  public class OclDateTimeShift : OclOperationBase
  {
    private readonly string m_OperationName;
    private readonly Func<DateTime, TimeSpan, DateTime> m_Shift;

    /// <summary>
    /// An operator of the name that gives the DateTime shifted by the TimeSpan.
    /// </summary>
    /// <param name="name">The operator's name, e.g. "+"</param>
    /// <param name="shift">The computation, e.g. (d, t) =&gt; d + t</param>
    public OclDateTimeShift(string name, Func<DateTime, TimeSpan, DateTime> shift)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      if (shift == null)
        throw new ArgumentNullException("shift");
      m_OperationName = name;
      m_Shift = shift;
    }

    /// <summary>
    /// Evaluate the operation; a null operand gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      object a = Support.ConvertElement(Support.DateTimeType, oclParameters.Values[0].Element);
      object b = Support.ConvertElement(Support.TimeSpanType, oclParameters.Values[1].Element);
      if ((a == null) || (b == null))
        oclParameters.Result.SetReferenceElement(null);
      else
        oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, m_Shift((DateTime)a, (TimeSpan)b)));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(m_OperationName, new IOclType[] { Support.DateTimeType, Support.TimeSpanType }, Support.DateTimeType);
      IsInfix = true;
      IsDotNotation = false;
    }
  }
}
