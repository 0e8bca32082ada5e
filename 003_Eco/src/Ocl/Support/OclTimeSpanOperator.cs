using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// An infix OCL operator on two TimeSpans that gives a TimeSpan ('+', '-'); the name and the
  /// computation are given to the constructor.
  /// </summary>
  public class OclTimeSpanOperator : OclOperationBase
  {
    private readonly string m_OperationName;
    private readonly Func<TimeSpan, TimeSpan, TimeSpan> m_Compute;

    /// <summary>
    /// An operator of the name that gives the computation of its two TimeSpans.
    /// </summary>
    /// <param name="name">The operator's name, e.g. "+"</param>
    /// <param name="compute">The computation, e.g. (a, b) =&gt; a + b</param>
    public OclTimeSpanOperator(string name, Func<TimeSpan, TimeSpan, TimeSpan> compute)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      if (compute == null)
        throw new ArgumentNullException("compute");
      m_OperationName = name;
      m_Compute = compute;
    }

    /// <summary>
    /// Evaluate the operation; a null operand gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      object a = Support.ConvertElement(Support.TimeSpanType, oclParameters.Values[0].Element);
      object b = Support.ConvertElement(Support.TimeSpanType, oclParameters.Values[1].Element);
      if ((a == null) || (b == null))
        oclParameters.Result.SetReferenceElement(null);
      else
        oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, m_Compute((TimeSpan)a, (TimeSpan)b)));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(m_OperationName, new IOclType[] { Support.TimeSpanType, Support.TimeSpanType }, Support.TimeSpanType);
      IsInfix = true;
      IsDotNotation = false;
    }
  }
}
