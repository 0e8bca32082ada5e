namespace Eco.Ocl.Impl
{
  using Eco.Ocl.Support;

  /// <summary>
  /// The parameters of an operation call as the checker and the evaluator pass them: the
  /// position of the call, the argument values by position (the receiver first), how many there
  /// are, the value that takes the result, and the subscribers of an evaluation.
  /// Units.BoldOclClasses.BoldClearOclSymbolParameters makes it ready for a call.
  /// </summary>
  public class TBoldOclSymbolParameters : IOclOperationParameters
  {
    private int m_Pos;
    private IOclValue[] m_Values;
    private int m_ParamCount;
    private IOclValue m_Result;
    private SubscriberBlock m_SubscriberBlock;

    /// <summary>
    /// Offset of the call in the expression.
    /// </summary>
    public int Pos
    {
      get { return m_Pos; }
      set { m_Pos = value; }
    }

    /// <summary>
    /// The argument values, the receiver at index 0; slots from ParamCount on are unused.
    /// </summary>
    public IOclValue[] Values
    {
      get { return m_Values; }
      set { m_Values = value; }
    }

    /// <summary>
    /// How many of Values are arguments.
    /// </summary>
    public int ParamCount
    {
      get { return m_ParamCount; }
      set { m_ParamCount = value; }
    }

    public IOclValue Result
    {
      get { return m_Result; }
      set { m_Result = value; }
    }

    public SubscriberBlock SubscriberBlock
    {
      get { return m_SubscriberBlock; }
      set { m_SubscriberBlock = value; }
    }
  }
}
