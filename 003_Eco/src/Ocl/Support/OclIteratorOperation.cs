using System;
using Eco.FrameworkImpl.Ocl;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// Base of the iterators (select, reject, collect, forAll, exists, orderBy, orderDescending,
  /// unique). They are called on a collection with a body, "c-&gt;select(x | body)", whose loop
  /// variable takes each element of c in turn. The checker reads their names, formal parameters
  /// (the collection, then the body) and result types from here; the evaluator evaluates the body
  /// per element itself, by the node's iterator specifier, and never calls Evaluate.
  /// </summary>
  public abstract class OclIteratorOperation : OclOperationBase
  {
    /// <summary>
    /// Initializes an iterator whose result type the checker deduces.
    /// </summary>
    protected void InitIterator(string name, IOclType bodyType, OclResultTypeDeduceMethod deduceMethod)
    {
      InternalInit(name, new IOclType[] { Support.ListType, bodyType }, deduceMethod);
    }

    /// <summary>
    /// Initializes an iterator with a declared result type.
    /// </summary>
    protected void InitIterator(string name, IOclType bodyType, IOclType resultType)
    {
      InternalInit(name, new IOclType[] { Support.ListType, bodyType }, resultType);
    }

    /// <summary>
    /// An iteration's body must be evaluated once per element, which only the evaluator can do;
    /// reaching this is an error of the evaluation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      throw EBoldOCLInternalError.CreateFmt("The iterator {0} is evaluated by the evaluator, not as an operation", Name);
    }
  }
}
