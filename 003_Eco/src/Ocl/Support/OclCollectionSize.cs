using System;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'size' of a collection: its number of elements. Chosen over String's size
  /// when a collection of Strings could be read either way.
  /// </summary>
  public class OclCollectionSize : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'size' operation; a null collection has size 0.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElementCollection list = Support.GetAsList(oclParameters.Values[0]);
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, list == null ? 0 : list.Count));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("size", new IOclType[] { Support.ListType }, Support.IntegerType);
      UseIncaseOfAmbiguity = true;
    }
  }
}
