using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'max': the larger of two numbers, of their common type (Integer for two
  /// Integers, else Real).
  /// </summary>
  public class OclMax : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'max' operation; a null operand gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IOclType resultType = oclParameters.Result.OclType;
      object a = Support.ConvertElement(resultType, oclParameters.Values[0].Element);
      object b = Support.ConvertElement(resultType, oclParameters.Values[1].Element);
      if ((a == null) || (b == null))
      {
        oclParameters.Result.SetReferenceElement(null);
        return;
      }
      object result = ((IComparable)a).CompareTo(b) >= 0 ? a : b;
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(resultType, result));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("max", new IOclType[] { Support.RealType, Support.RealType }, OclResultTypeDeduceMethod.Common1MinesForPoints);
    }
  }
}
