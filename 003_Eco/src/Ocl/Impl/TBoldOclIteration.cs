namespace Eco.Ocl.Impl
{
  /// <summary>
  /// A call of an iterator (select, reject, collect, forAll, exists, iterate, orderBy...): Args[0]
  /// is the source collection, the other arguments are evaluated once per element with LoopVar
  /// bound to it.
  /// </summary>
  public class TBoldOclIteration : OclOperation
  {
    private OclVariableBinding m_LoopVar;

    public OclVariableBinding LoopVar
    {
      get { return m_LoopVar; }
      set { m_LoopVar = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclIteration(this);
    }
  }
}
