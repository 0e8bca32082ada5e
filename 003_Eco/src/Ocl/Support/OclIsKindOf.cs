using System;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'oclIsKindOf(T)': whether the value is of the type T or of a type that
  /// conforms to it. A null value is of no type.
  /// </summary>
  public class OclIsKindOf : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'oclIsKindOf' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IClassifier type = OclValueHelper.RuntimeTypeOf(oclParameters.Values[0].Element);
      IClassifier wanted = oclParameters.Values[1].ClassifierValue;
      Support.MakeNewBoolean(oclParameters.Result, (type != null) && (wanted != null) && type.ConformsTo(wanted));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("oclIsKindOf", new IOclType[] { Support.AnyType, Support.TypeType }, Support.BooleanType);
    }
  }
}
