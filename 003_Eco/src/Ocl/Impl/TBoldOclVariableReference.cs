namespace Eco.Ocl.Impl
{
  /// <summary>
  /// A use of a variable. The checker makes these from names that are bound in the environment
  /// and joins them to their binding; its value is the binding's value.
  /// </summary>
  public class TBoldOclVariableReference : OclNode
  {
    private string m_VariableName;
    private OclVariableBinding m_VariableBinding;

    public string VariableName
    {
      get { return m_VariableName; }
      set { m_VariableName = value; }
    }

    public OclVariableBinding VariableBinding
    {
      get { return m_VariableBinding; }
      set { m_VariableBinding = value; }
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclVariableReference(this);
    }
  }
}
