namespace Eco.Ocl.Impl
{
  using Eco.UmlRt;

  /// <summary>
  /// A bare name with no source. The checker resolves it to a classifier (a type literal, of OCL
  /// type Type), and else replaces it with a variable reference or a member of the implicit
  /// variable.
  /// </summary>
  public class OclTypeNode : OclNode
  {
    private string m_TypeName;
    private IClassifier m_ClassifierValue;

    public OclTypeNode(string typeName)
    {
      m_TypeName = typeName;
    }

    public string TypeName
    {
      get { return m_TypeName; }
    }

    public override bool IsTypeNode
    {
      get { return true; }
    }

    /// <summary>
    /// The classifier the name resolved to; null before checking.
    /// </summary>
    public override IClassifier ClassifierValue
    {
      get { return m_ClassifierValue; }
    }

    public void SetReferenceClassifier(IClassifier classifier)
    {
      m_ClassifierValue = classifier;
    }

    public override void AcceptVisitor(OclVisitor visitor)
    {
      visitor.VisitTBoldOclTypeNode(this);
    }
  }
}
