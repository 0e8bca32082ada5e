namespace Eco.Ocl.Impl
{
  using Eco.UmlRt;

  /// <summary>
  /// A literal of a known enumeration (Enum::Literal, or a named literal the checker typed).
  /// </summary>
  public class TBoldOclTypedEnumLiteral : OclNode
  {
    private IEnumerationType m_EnumType;
    private IEnumerationLiteral m_EnumValue;

    public IEnumerationType EnumType
    {
      get { return m_EnumType; }
      set { m_EnumType = value; }
    }

    public IEnumerationLiteral EnumValue
    {
      get { return m_EnumValue; }
      set { m_EnumValue = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclTypedEnumLiteral(this);
    }
  }
}
