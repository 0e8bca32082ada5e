using System;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'isEmpty' of a collection.
  /// </summary>
  public class OclIsEmpty : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'isEmpty' operation; a null collection is empty.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElementCollection list = Support.GetAsList(oclParameters.Values[0]);
      Support.MakeNewBoolean(oclParameters.Result, (list == null) || (list.Count == 0));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("isEmpty", new IOclType[] { Support.ListType }, Support.BooleanType);
    }
  }
}
