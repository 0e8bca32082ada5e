using System;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// An OCL operation of a collection (or of a single value, as a collection of it) that gives its
  /// elements in their order, null elements left out, as the kind of collection its deduce method
  /// gives ('asBag', 'asSequence'); the name and the deduce method are given to the constructor.
  /// </summary>
  public class OclAsCollection : OclOperationBase
  {
    private readonly string m_OperationName;
    private readonly OclResultTypeDeduceMethod m_ResultDeduceMethod;

    /// <summary>
    /// An operation of the name whose result type the deduce method gives.
    /// </summary>
    /// <param name="name">The operation's name, e.g. "asBag"</param>
    /// <param name="deduceMethod">How the checker deduces the result type, e.g. CollectionB</param>
    public OclAsCollection(string name, OclResultTypeDeduceMethod deduceMethod)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      m_OperationName = name;
      m_ResultDeduceMethod = deduceMethod;
    }

    /// <summary>
    /// Evaluate the operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElementCollection result = OclValueHelper.NewList(Support, oclParameters.Result.OclType);
      foreach (IElement element in OclValueHelper.ElementsOf(Support, oclParameters.Values[0]))
      {
        if (element != null)
          result.Add(element);
      }
      oclParameters.Result.SetOwnedElement(result);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(m_OperationName, new IOclType[] { Support.ListType }, m_ResultDeduceMethod);
    }
  }
}
