using System;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'including(x)' of a collection: a new collection of its elements and then x.
  /// A null x adds nothing.
  /// </summary>
  public class OclIncluding : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'including' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElementCollection result = OclValueHelper.NewList(Support, oclParameters.Result.OclType);
      foreach (IElement element in OclValueHelper.ElementsOf(Support, oclParameters.Values[0]))
        result.Add(element);
      if (OclValueHelper.ValueOf(oclParameters.Values[1].Element) != null)
        result.Add(oclParameters.Values[1].Element);
      oclParameters.Result.SetOwnedElement(result);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("including", new IOclType[] { Support.ListType, Support.AnyType }, OclResultTypeDeduceMethod.TypeOfFirstArg);
    }
  }
}
