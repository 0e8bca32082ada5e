using System;
using System.Globalization;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'allInstances' of a class: all its objects and those of its subclasses, as
  /// the extent service of the EcoSpace gives them.
  /// </summary>
  public class OclAllInstances : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'allInstances' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IClass umlClass = oclParameters.Values[0].ClassifierValue as IClass;
      if (umlClass == null)
        throw new EBoldOCLError(string.Format(CultureInfo.InvariantCulture, "allInstances is only defined on classes, not on {0}", oclParameters.Values[0].ClassifierValue == null ? "(none)" : oclParameters.Values[0].ClassifierValue.Name));
      oclParameters.Result.SetReferenceElement(Support.ExtentService.AllInstances(umlClass) as IElement);
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("allInstances", new IOclType[] { Support.TypeType }, OclResultTypeDeduceMethod.CollectionClassifier);
      IsTypeOperation = true;
    }
  }
}
