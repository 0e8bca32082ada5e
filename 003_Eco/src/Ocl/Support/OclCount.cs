using System;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'count(x)' of a collection: how many of its elements equal x.
  /// </summary>
  public class OclCount : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'count' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElement sought = oclParameters.Values[1].Element;
      int count = 0;
      foreach (IElement element in OclValueHelper.ElementsOf(Support, oclParameters.Values[0]))
      {
        if (OclValueHelper.ValuesEqual(element, sought))
          count++;
      }
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, count));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("count", new IOclType[] { Support.ListType, Support.AnyType }, Support.IntegerType);
    }
  }
}
