namespace Eco.Ocl.Impl
{
  using Eco.Ocl.Support;
  using Eco.UmlRt;

  /// <summary>
  /// source.name (or a bare name): a structural feature of the source's class. The checker finds
  /// MemberMeta, or replaces the node with a variable reference or an operation call when the
  /// name is one of those.
  /// </summary>
  public class TBoldOclMember : OclNode
  {
    private string m_MemberName;
    private OclNode m_MemberOf;
    private TBoldOclNodeList m_Qualifier;
    private IStructuralFeature m_MemberMeta;
    private IOclType m_MemberType;

    public string MemberName
    {
      get { return m_MemberName; }
      set { m_MemberName = value; }
    }

    /// <summary>
    /// The source the member is read from; null when none was written.
    /// </summary>
    public OclNode MemberOf
    {
      get { return m_MemberOf; }
      set { m_MemberOf = value; }
    }

    /// <summary>
    /// The qualifier values written in brackets after the name, or null.
    /// </summary>
    public TBoldOclNodeList Qualifier
    {
      get { return m_Qualifier; }
      set { m_Qualifier = value; }
    }

    /// <summary>
    /// The feature the name resolved to.
    /// </summary>
    public IStructuralFeature MemberMeta
    {
      get { return m_MemberMeta; }
      set { m_MemberMeta = value; }
    }

    /// <summary>
    /// The type of the feature's value (a collection for a multi-valued feature).
    /// </summary>
    public IOclType MemberType
    {
      get { return m_MemberType; }
      set { m_MemberType = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclMember(this);
    }
  }
}
