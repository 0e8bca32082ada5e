
namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operator '&lt;=': whether the first value is less than or equal to the second.
  /// </summary>
  public class OclLessOrEqual : OclComparisonOperation
  {
    /// <summary>
    /// Whether the comparison of the operands (negative, zero or positive) gives true.
    /// </summary>
    protected override bool Decide(int comparison)
    {
      return comparison <= 0;
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InitComparison("<=");
    }
  }
}
