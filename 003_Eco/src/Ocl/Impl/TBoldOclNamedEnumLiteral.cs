namespace Eco.Ocl.Impl
{
  using Eco.Ocl.Support;

  /// <summary>
  /// An enumeration literal written by name alone (#Name). The checker replaces it with a typed
  /// literal where the formal parameter is an enumeration; elsewhere operations read its Name.
  /// </summary>
  public class TBoldOclNamedEnumLiteral : OclNode, IOclNamedEnumLiteral
  {
    private string m_Name;

    public string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclNamedEnumLiteral(this);
    }
  }
}
