using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'intersection(c)' of two collections: the elements of the first that equal
  /// an element of the second, each once, in the first's order.
  /// </summary>
  public class OclIntersection : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'intersection' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElementCollection result = OclValueHelper.NewList(Support, oclParameters.Result.OclType);
      List<IElement> other = OclValueHelper.ElementsOf(Support, oclParameters.Values[1]);
      List<IElement> taken = new List<IElement>();
      foreach (IElement element in OclValueHelper.ElementsOf(Support, oclParameters.Values[0]))
      {
        if (OclValueHelper.Contains(other, element) && !OclValueHelper.Contains(taken, element))
        {
          taken.Add(element);
          result.Add(element);
        }
      }
      oclParameters.Result.SetOwnedElement(result);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("intersection", new IOclType[] { Support.ListType, Support.ListType }, OclResultTypeDeduceMethod.TypeOfFirstArg);
      ArgsNeedCommonType = true;
    }
  }
}
