namespace Eco.Ocl.Impl
{
  /// <summary>
  /// Set{...}, Bag{...} or Sequence{...}: either a list of elements or a range of integers
  /// (RangeStart..RangeStop, both included).
  /// </summary>
  public class TBoldOClCollectionLiteral : OclNode
  {
    private TBOCollectionKind m_CollectionKind = TBOCollectionKind.OclSequence;
    private bool m_IsRange;
    private OclNode m_RangeStart;
    private OclNode m_RangeStop;
    private TBoldOclNodeList m_Elements;

    public TBOCollectionKind CollectionKind
    {
      get { return m_CollectionKind; }
      set { m_CollectionKind = value; }
    }

    public bool IsRange
    {
      get { return m_IsRange; }
      set { m_IsRange = value; }
    }

    public OclNode RangeStart
    {
      get { return m_RangeStart; }
      set { m_RangeStart = value; }
    }

    public OclNode RangeStop
    {
      get { return m_RangeStop; }
      set { m_RangeStop = value; }
    }

    /// <summary>
    /// The elements when the literal is not a range.
    /// </summary>
    public TBoldOclNodeList Elements
    {
      get { return m_Elements; }
      set { m_Elements = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclCollectionLiteral(this);
    }
  }
}
