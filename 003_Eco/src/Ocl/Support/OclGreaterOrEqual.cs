
namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operator '&gt;=': whether the first value is greater than or equal to the second.
  /// </summary>
  public class OclGreaterOrEqual : OclComparisonOperation
  {
    /// <summary>
    /// Whether the comparison of the operands (negative, zero or positive) gives true.
    /// </summary>
    protected override bool Decide(int comparison)
    {
      return comparison >= 0;
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InitComparison(">=");
    }
  }
}
