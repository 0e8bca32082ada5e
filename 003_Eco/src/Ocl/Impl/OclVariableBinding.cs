namespace Eco.Ocl.Impl
{
  using Eco.ObjectRepresentation;
  using Eco.Ocl.Support;

  /// <summary>
  /// A variable in scope of an expression: self, the implicit variable, a variable passed in, a
  /// let variable or an iterator's loop variable. The checker reads its type; the evaluator sets
  /// and reads its value.
  /// </summary>
  public class OclVariableBinding
  {
    private string m_VariableName;
    private int m_Position;
    private bool m_IsLoopVar;
    private bool m_IsConstant;
    private IOclType m_OclType;
    private IElement m_Element;
    private bool m_OwnsValue;

    public string VariableName
    {
      get { return m_VariableName; }
      set { m_VariableName = value; }
    }

    /// <summary>
    /// Offset of the declaration in the expression.
    /// </summary>
    public int Position
    {
      get { return m_Position; }
      set { m_Position = value; }
    }

    public bool IsLoopVar
    {
      get { return m_IsLoopVar; }
      set { m_IsLoopVar = value; }
    }

    /// <summary>
    /// True for a variable that operations may not modify.
    /// </summary>
    public bool IsConstant
    {
      get { return m_IsConstant; }
      set { m_IsConstant = value; }
    }

    /// <summary>
    /// The variable's type; Any until it is declared or deduced.
    /// </summary>
    public IOclType OclType
    {
      get { return m_OclType ?? OclTypeImpl.AnyType(); }
      set { m_OclType = value; }
    }

    /// <summary>
    /// The variable's current value, or null.
    /// </summary>
    public IElement Element
    {
      get { return m_Element; }
    }

    /// <summary>
    /// True when Element was set by SetOwnedElement.
    /// </summary>
    public bool OwnsValue
    {
      get { return m_OwnsValue; }
    }

    /// <summary>
    /// Binds the variable to an element that belongs to something else.
    /// </summary>
    public void SetReferenceElement(IElement element)
    {
      m_Element = element;
      m_OwnsValue = false;
    }

    /// <summary>
    /// Binds the variable to an element made for it.
    /// </summary>
    public void SetOwnedElement(IElement element)
    {
      m_Element = element;
      m_OwnsValue = element != null;
    }
  }
}
