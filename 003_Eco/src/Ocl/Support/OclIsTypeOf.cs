using System;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'oclIsTypeOf(T)': whether the value is of exactly the type T. A null value
  /// is of no type.
  /// </summary>
  public class OclIsTypeOf : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'oclIsTypeOf' operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IClassifier type = OclValueHelper.RuntimeTypeOf(oclParameters.Values[0].Element);
      IClassifier wanted = oclParameters.Values[1].ClassifierValue;
      Support.MakeNewBoolean(oclParameters.Result, (type != null) && (wanted != null) && ((type == wanted) || type.IsSame(wanted)));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("oclIsTypeOf", new IOclType[] { Support.AnyType, Support.TypeType }, Support.BooleanType);
    }
  }
}
