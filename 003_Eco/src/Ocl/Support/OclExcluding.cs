using System;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'excluding(x)' of a collection: a new collection of its elements but those
  /// equal to x.
  /// </summary>
  public class OclExcluding : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'excluding' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElementCollection result = OclValueHelper.NewList(Support, oclParameters.Result.OclType);
      IElement excluded = oclParameters.Values[1].Element;
      foreach (IElement element in OclValueHelper.ElementsOf(Support, oclParameters.Values[0]))
      {
        if (!OclValueHelper.ValuesEqual(element, excluded))
          result.Add(element);
      }
      oclParameters.Result.SetOwnedElement(result);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("excluding", new IOclType[] { Support.ListType, Support.AnyType }, OclResultTypeDeduceMethod.TypeOfFirstArg);
    }
  }
}
