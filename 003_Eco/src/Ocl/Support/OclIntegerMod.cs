using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operator 'mod': the remainder of the integer division, with the sign of the dividend.
  /// A zero divisor is an error.
  /// </summary>
  public class OclIntegerMod : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'mod' operation; a null operand gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      object a = Support.ConvertElement(Support.IntegerType, oclParameters.Values[0].Element);
      object b = Support.ConvertElement(Support.IntegerType, oclParameters.Values[1].Element);
      if ((a == null) || (b == null))
        oclParameters.Result.SetReferenceElement(null);
      else
        oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, (int)a % (int)b));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("mod", new IOclType[] { Support.IntegerType, Support.IntegerType }, Support.IntegerType);
      IsInfix = true;
      IsDotNotation = false;
    }
  }
}
