using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// An OCL operation that picks one of two numbers ('max', 'min'), of their common type (Integer
  /// for two Integers, else Real); the name and the choice are given to the constructor.
  /// </summary>
  public class OclMinMax : OclOperationBase
  {
    private readonly string m_OperationName;
    private readonly Func<int, bool> m_TakeFirst;

    /// <summary>
    /// An operation of the name that gives the first number where takeFirst holds for the
    /// comparison of the first with the second (negative, zero or positive), else the second.
    /// </summary>
    /// <param name="name">The operation's name, e.g. "max"</param>
    /// <param name="takeFirst">Whether the comparison picks the first, e.g. c =&gt; c &gt;= 0</param>
    public OclMinMax(string name, Func<int, bool> takeFirst)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      if (takeFirst == null)
        throw new ArgumentNullException("takeFirst");
      m_OperationName = name;
      m_TakeFirst = takeFirst;
    }

    /// <summary>
    /// Evaluate the operation; a null operand gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IOclType resultType = oclParameters.Result.OclType;
      object a = Support.ConvertElement(resultType, oclParameters.Values[0].Element);
      object b = Support.ConvertElement(resultType, oclParameters.Values[1].Element);
      if ((a == null) || (b == null))
      {
        oclParameters.Result.SetReferenceElement(null);
        return;
      }
      object result = m_TakeFirst(((IComparable)a).CompareTo(b)) ? a : b;
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(resultType, result));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(m_OperationName, new IOclType[] { Support.RealType, Support.RealType }, OclResultTypeDeduceMethod.Common1MinesForPoints);
    }
  }
}
