namespace Eco.Ocl.Impl
{
  /// <summary>
  /// A string literal, with its escapes decoded.
  /// </summary>
  public class TBoldOclStrLiteral : OclNode
  {
    private string m_StrValue;

    public string StrValue
    {
      get { return m_StrValue; }
      set { m_StrValue = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclStrLiteral(this);
    }
  }
}
