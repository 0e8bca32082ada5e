using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// An infix OCL operator of two values that gives a third, such as 'div' on two Integers or
  /// '+' on a DateTime and a TimeSpan; the name and the computation are given to the constructor.
  /// The operands and the result are Integers, TimeSpans or DateTimes, by their .NET types.
  /// </summary>
  public class OclInfixOperator<TLeft, TRight, TResult> : OclOperationBase
  {
    private readonly string m_OperationName;
    private readonly Func<TLeft, TRight, TResult> m_Compute;

    /// <summary>
    /// An operator of the name that gives the computation of its two operands.
    /// </summary>
    /// <param name="name">The operator's name, e.g. "div"</param>
    /// <param name="compute">The computation, e.g. (a, b) =&gt; a / b</param>
    public OclInfixOperator(string name, Func<TLeft, TRight, TResult> compute)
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
      object a = Support.ConvertElement(FormalParameters[0], oclParameters.Values[0].Element);
      object b = Support.ConvertElement(FormalParameters[1], oclParameters.Values[1].Element);
      if ((a == null) || (b == null))
        oclParameters.Result.SetReferenceElement(null);
      else
        oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, m_Compute((TLeft)a, (TRight)b)));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(m_OperationName, new IOclType[] { OclType(typeof(TLeft)), OclType(typeof(TRight)) }, OclType(typeof(TResult)));
      IsInfix = true;
      IsDotNotation = false;
    }

    private IOclType OclType(Type type)
    {
      if (type == typeof(int))
        return Support.IntegerType;
      if (type == typeof(TimeSpan))
        return Support.TimeSpanType;
      return Support.DateTimeType;
    }
  }
}
