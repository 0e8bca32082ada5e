using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'asSet' of a collection (or of a single value, as a collection of it): its
  /// elements, each once, in their order.
  /// </summary>
  public class OclAsSet : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'asSet' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElementCollection result = OclValueHelper.NewList(Support, oclParameters.Result.OclType);
      List<IElement> taken = new List<IElement>();
      foreach (IElement element in OclValueHelper.ElementsOf(Support, oclParameters.Values[0]))
      {
        if (OclValueHelper.Contains(taken, element))
          continue;
        taken.Add(element);
        result.Add(element);
      }
      oclParameters.Result.SetOwnedElement(result);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("asSet", new IOclType[] { Support.ListType }, OclResultTypeDeduceMethod.CollectionS);
    }
  }
}
