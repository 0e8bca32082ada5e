namespace Eco.Ocl.Impl
{
  /// <summary>
  /// A real number literal, of type Real.
  /// </summary>
  public class TBoldOclNumericLiteral : OclNode
  {
    private double m_FloatValue;

    public double FloatValue
    {
      get { return m_FloatValue; }
      set { m_FloatValue = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclNumericLiteral(this);
    }
  }
}
