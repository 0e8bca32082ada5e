namespace Eco.Ocl.Impl
{
  /// <summary>
  /// A date or date-and-time literal (#yyyy-mm-dd, #yyyy-mm-ddThh:mm[:ss]), of type DateTime.
  /// </summary>
  public class TBoldOclDateLiteral : OclNode
  {
    private System.DateTime m_DateValue;

    public System.DateTime DateValue
    {
      get { return m_DateValue; }
      set { m_DateValue = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclDateLiteral(this);
    }
  }
}
