using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'union(c)' of two collections: the elements of the first, then those of the
  /// second. The type system keeps one collection type per element type, so equal elements are
  /// all kept; asSet drops them.
  /// </summary>
  public class OclUnion : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'union' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElementCollection result = OclValueHelper.NewList(Support, oclParameters.Result.OclType);
      List<IElement> elements = OclValueHelper.ElementsOf(Support, oclParameters.Values[0]);
      elements.AddRange(OclValueHelper.ElementsOf(Support, oclParameters.Values[1]));
      foreach (IElement element in elements)
        result.Add(element);
      oclParameters.Result.SetOwnedElement(result);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("union", new IOclType[] { Support.ListType, Support.ListType }, OclResultTypeDeduceMethod.TypeOfFirstArg);
      ArgsNeedCommonType = true;
    }
  }
}
