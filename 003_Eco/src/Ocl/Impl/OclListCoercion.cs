namespace Eco.Ocl.Impl
{
  /// <summary>
  /// Wraps a single value that is passed where a collection is expected; its value is a
  /// collection holding the child's value. The checker adds it and removes it again before it
  /// checks a tree a second time.
  /// </summary>
  public class OclListCoercion : OclNode
  {
    private OclNode m_Child;

    public OclListCoercion(OclNode child)
    {
      m_Child = child;
      if (child != null)
        Position = child.Position;
    }

    public OclNode Child
    {
      get { return m_Child; }
      set { m_Child = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitOclListCoercion(this);
    }
  }
}
