namespace Eco.Ocl.Impl
{
  /// <summary>
  /// An integer literal, of type Integer.
  /// </summary>
  public class TBoldOclIntLiteral : OclNode
  {
    private int m_IntValue;

    public int IntValue
    {
      get { return m_IntValue; }
      set { m_IntValue = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclIntLiteral(this);
    }
  }
}
