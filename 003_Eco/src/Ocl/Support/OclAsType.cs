using System;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'oclAsType(T)': the value seen as of type T; null when it is not of a type
  /// that conforms to T.
  /// </summary>
  public class OclAsType : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'oclAsType' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElement element = oclParameters.Values[0].Element;
      IClassifier type = OclValueHelper.RuntimeTypeOf(element);
      IClassifier wanted = oclParameters.Values[1].ClassifierValue;
      if ((type != null) && (wanted != null) && type.ConformsTo(wanted))
        oclParameters.Result.SetReferenceElement(element);
      else
        oclParameters.Result.SetReferenceElement(null);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("oclAsType", new IOclType[] { Support.AnyType, Support.TypeType }, OclResultTypeDeduceMethod.CopyClassifierArgB);
    }
  }
}
