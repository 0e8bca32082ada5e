namespace Eco.Ocl.Impl
{
  /// <summary>
  /// let v = value in body: the variable and its value are kept apart from Args, which holds only
  /// the body. It is checked as an operation named "let".
  /// </summary>
  public class TBoldOclLetOperation : OclOperation
  {
    private OclVariableBinding m_VariableBinding;
    private OclNode m_VariableValue;

    public OclVariableBinding variableBinding
    {
      get { return m_VariableBinding; }
      set { m_VariableBinding = value; }
    }

    public OclNode variableValue
    {
      get { return m_VariableValue; }
      set { m_VariableValue = value; }
    }
  }
}
