using System;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'asBag' of a collection (or of a single value, as a collection of it): its
  /// elements, null elements left out.
  /// </summary>
  public class OclAsBag : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'asBag' operation.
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
      InternalInit("asBag", new IOclType[] { Support.ListType }, OclResultTypeDeduceMethod.CollectionB);
    }
  }
}
