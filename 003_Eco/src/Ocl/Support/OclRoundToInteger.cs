using System;
using System.Globalization;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// An OCL operation that rounds a number to an Integer ('floor', 'round'); the name and the
  /// rounding are given to the constructor.
  /// </summary>
  public class OclRoundToInteger : OclOperationBase
  {
    private readonly string m_OperationName;
    private readonly Func<double, double> m_Rounding;

    /// <summary>
    /// An operation of the name that gives the rounding of a number as an Integer.
    /// </summary>
    /// <param name="name">The operation's name, e.g. "floor"</param>
    /// <param name="rounding">The rounding to a whole number, e.g. Math.Floor</param>
    public OclRoundToInteger(string name, Func<double, double> rounding)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      if (rounding == null)
        throw new ArgumentNullException("rounding");
      m_OperationName = name;
      m_Rounding = rounding;
    }

    /// <summary>
    /// Evaluate the operation; null gives null.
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
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, Convert.ToInt32(m_Rounding(value), CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(m_OperationName, new IOclType[] { Support.RealType }, Support.IntegerType);
    }
  }
}
