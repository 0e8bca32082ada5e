namespace Eco.Ocl.Impl
{
  /// <summary>
  /// Base of the walks over an expression tree (the checker, the evaluator): each node's
  /// AcceptVisitor calls the method for its class. A method that a walk does not override does
  /// nothing. A let operation comes to VisitTBoldOclOperation.
  /// </summary>
  public class OclVisitor
  {
    public virtual void VisitTBoldOclOperation(OclOperation N)
    {
    }

    public virtual void VisitTBoldOclIteration(TBoldOclIteration N)
    {
    }

    public virtual void VisitTBoldOclMember(TBoldOclMember N)
    {
    }

    public virtual void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
    {
    }

    public virtual void VisitTBoldOclTypeNode(OclTypeNode N)
    {
    }

    public virtual void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
    {
    }

    public virtual void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N)
    {
    }

    public virtual void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
    {
    }

    public virtual void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N)
    {
    }

    public virtual void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
    {
    }

    public virtual void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
    {
    }

    public virtual void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
    {
    }

    public virtual void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
    {
    }

    /// <summary>
    /// The checker never meets a list coercion (it removes them before it visits a node); the
    /// evaluator does.
    /// </summary>
    public virtual void VisitOclListCoercion(OclListCoercion N)
    {
    }
  }
}
