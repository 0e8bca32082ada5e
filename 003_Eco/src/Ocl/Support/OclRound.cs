using System;
using System.Globalization;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operation 'round': the nearest integer, halves rounded away from zero of a number, as
  /// an Integer.
  /// </summary>
  public class OclRound : OclOperationBase
  {
    /// <summary>
    /// Evaluate the 'round' operation; null gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      object number = Support.ConvertElement(Support.RealType, oclParameters.Values[0].Element);
      if (number == null)
      {
        oclParameters.Result.SetReferenceElement(null);
        return;
      }
      double value = OclValueHelper.ToDouble(number);
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, Convert.ToInt32(Math.Round(value, MidpointRounding.AwayFromZero), CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("round", new IOclType[] { Support.RealType }, Support.IntegerType);
    }
  }
}
