using System;
using Eco.FrameworkImpl.Ocl;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// Base of the ordering operators &lt; &gt; &lt;= &gt;=. The operands are of any types of which
  /// one conforms to the other (numbers, strings, dates, times...); the narrower is converted to
  /// the wider before they are compared. A null operand comes before every value.
  /// </summary>
  public abstract class OclComparisonOperation : OclOperationBase
  {
    /// <summary>
    /// Whether the comparison of the operands (negative, zero or positive) gives true.
    /// </summary>
    protected abstract bool Decide(int comparison);

    /// <summary>
    /// Initializes the operator of the name, infix, over two values of a common type.
    /// </summary>
    protected void InitComparison(string name)
    {
      InternalInit(name, new IOclType[] { Support.AnyType, Support.AnyType }, Support.BooleanType);
      IsInfix = true;
      IsDotNotation = false;
      ArgsNeedCommonType = true;
    }

    /// <summary>
    /// Evaluate the comparison.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      int comparison;
      if ((oclParameters.Values[0].Element == null) || (oclParameters.Values[1].Element == null))
        comparison = (oclParameters.Values[0].Element == null ? 0 : 1) - (oclParameters.Values[1].Element == null ? 0 : 1);
      else
        comparison = SymbolImplementationUtils.CompareNodes(oclParameters, Support);
      Support.MakeNewBoolean(oclParameters.Result, Decide(comparison));
    }
  }
}
