namespace Eco.Ocl.Impl
{
  using Eco.Ocl.Support;

  /// <summary>
  /// A call of an operation: an infix or prefix operator, if, a dotted or arrowed call. Args[0]
  /// is the source (null when the call has none, until the checker puts the implicit variable
  /// there); the other arguments follow. The checker resolves Symbol among the operations of that
  /// name.
  /// </summary>
  public class OclOperation : OclNode
  {
    private TBoldOclNodeList m_Args = new TBoldOclNodeList();
    private string m_OperationName;
    private bool m_ForceParenthesis;
    private int m_Weight;
    private int m_Depth;
    private TBoldOCLIteratorSpecifier m_IteratorSpecifier = TBoldOCLIteratorSpecifier.OclNoIterator;
    private IOclOperation m_Symbol;

    public TBoldOclNodeList Args
    {
      get { return m_Args; }
    }

    public string OperationName
    {
      get { return m_OperationName; }
      set { m_OperationName = value; }
    }

    /// <summary>
    /// True when the operation was written in parentheses, which keeps it from being rebalanced
    /// into a chain of the same operator.
    /// </summary>
    public bool ForceParenthesis
    {
      get { return m_ForceParenthesis; }
      set { m_ForceParenthesis = value; }
    }

    /// <summary>
    /// Right depth minus left depth of a chain of one associative operator (see the backend's
    /// Balance).
    /// </summary>
    public int Weight
    {
      get { return m_Weight; }
      set { m_Weight = value; }
    }

    /// <summary>
    /// Depth of the chain of one associative operator below this node.
    /// </summary>
    public int Depth
    {
      get { return m_Depth; }
      set { m_Depth = value; }
    }

    public TBoldOCLIteratorSpecifier IteratorSpecifier
    {
      get { return m_IteratorSpecifier; }
      set { m_IteratorSpecifier = value; }
    }

    /// <summary>
    /// The operation the checker chose; null before checking.
    /// </summary>
    public IOclOperation Symbol
    {
      get { return m_Symbol; }
      set { m_Symbol = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclOperation(this);
    }
  }
}
