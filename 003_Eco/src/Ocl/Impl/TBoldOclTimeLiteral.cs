namespace Eco.Ocl.Impl
{
  /// <summary>
  /// A time literal (#hh:mm[:ss]), of type TimeSpan.
  /// </summary>
  public class TBoldOclTimeLiteral : OclNode
  {
    private System.TimeSpan m_TimeValue;

    public System.TimeSpan TimeValue
    {
      get { return m_TimeValue; }
      set { m_TimeValue = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclTimeLiteral(this);
    }
  }
}
