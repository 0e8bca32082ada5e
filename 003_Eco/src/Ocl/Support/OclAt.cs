using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'at(i)' of a collection: its i-th element, the first being at 1. An index
  /// outside the collection is an error.
  /// </summary>
  public class OclAt : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'at' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      List<IElement> elements = OclValueHelper.ElementsOf(Support, oclParameters.Values[0]);
      int i = Support.GetAsInteger(oclParameters.Values[1]);
      if ((i < 1) || (i > elements.Count))
        throw new EBoldOCLError(string.Format(CultureInfo.InvariantCulture, "at({0}) is outside a collection of {1} elements", i, elements.Count));
      oclParameters.Result.SetReferenceElement(elements[i - 1]);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("at", new IOclType[] { Support.ListType, Support.IntegerType }, OclResultTypeDeduceMethod.ListElementType);
    }
  }
}
