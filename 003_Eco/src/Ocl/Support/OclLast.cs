using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'last' of a collection: its last element; null for an empty collection.
  /// </summary>
  public class OclLast : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'last' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      List<IElement> elements = OclValueHelper.ElementsOf(Support, oclParameters.Values[0]);
      oclParameters.Result.SetReferenceElement(elements.Count == 0 ? null : elements[elements.Count - 1]);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("last", new IOclType[] { Support.ListType }, OclResultTypeDeduceMethod.ListElementType);
    }
  }
}
