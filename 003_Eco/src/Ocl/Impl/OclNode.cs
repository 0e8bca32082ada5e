namespace Eco.Ocl.Impl
{
  using Eco.ObjectRepresentation;
  using Eco.Ocl.Support;
  using Eco.UmlRt;

  /// <summary>
  /// A node of an OCL expression tree. The parser's actions build the tree untyped; the checker
  /// sets OclType (and Symbol on operations) and may replace nodes; the evaluator leaves each
  /// node's value in Element. The node is the IOclValue an operation reads its arguments from and
  /// writes its result to.
  /// </summary>
  public abstract class OclNode : IOclValue
  {
    private int m_Position;
    private IOclType m_OclType;
    private int m_Flags;
    private IElement m_Element;

    /// <summary>
    /// Offset in the expression of the construct the node stands for, counted from 0.
    /// </summary>
    public int Position
    {
      get { return m_Position; }
      set { m_Position = value; }
    }

    /// <summary>
    /// The type the checker gave the node; null until the node is checked.
    /// </summary>
    public virtual IOclType OclType
    {
      get { return m_OclType; }
      set { m_OclType = value; }
    }

    /// <summary>
    /// True for a node naming a type (a type literal) rather than a value.
    /// </summary>
    public virtual bool IsTypeNode
    {
      get { return false; }
    }

    /// <summary>
    /// The classifier a type literal names; null for other nodes.
    /// </summary>
    public virtual IClassifier ClassifierValue
    {
      get { return null; }
    }

    /// <summary>
    /// Set by the checker when a single value must be wrapped in a collection to match the
    /// formal parameter it is passed to.
    /// </summary>
    public bool NeedsListCoercion
    {
      get { return GetFlag(NodeFlags.NeedsListCoercion); }
      set { SetFlag(NodeFlags.NeedsListCoercion, value); }
    }

    /// <summary>
    /// True when the node's value does not depend on variables or objects.
    /// </summary>
    public bool IsConstant
    {
      get { return GetFlag(NodeFlags.IsConstant); }
      set { SetFlag(NodeFlags.IsConstant, value); }
    }

    /// <summary>
    /// True when a change of what the node reads must renew the subscriptions of the expression.
    /// </summary>
    public bool Resubscribe
    {
      get { return GetFlag(NodeFlags.Resubscribe); }
      set { SetFlag(NodeFlags.Resubscribe, value); }
    }

    /// <summary>
    /// True when Element was set by SetOwnedElement: the value was made for this node.
    /// </summary>
    public bool OwnsValue
    {
      get { return GetFlag(NodeFlags.OwnsValue); }
    }

    /// <summary>
    /// The value of the node from its last evaluation, or null.
    /// </summary>
    public IElement Element
    {
      get { return m_Element; }
    }

    /// <summary>
    /// Makes the node's value an element that belongs to something else (an object's property,
    /// a variable's value, an element of a list).
    /// </summary>
    public void SetReferenceElement(IElement element)
    {
      m_Element = element;
      SetFlag(NodeFlags.OwnsValue, false);
    }

    /// <summary>
    /// Makes the node's value an element made for it (a constant or a new collection).
    /// </summary>
    public void SetOwnedElement(IElement element)
    {
      m_Element = element;
      SetFlag(NodeFlags.OwnsValue, element != null);
    }

    /// <summary>
    /// Calls the visitor's method for the node's class.
    /// </summary>
    public abstract void AcceptVisitor(OclVisitor visitor);

    private bool GetFlag(int flag)
    {
      return (m_Flags & flag) != 0;
    }

    private void SetFlag(int flag, bool value)
    {
      if (value)
        m_Flags |= flag;
      else
        m_Flags &= ~flag;
    }
  }
}
