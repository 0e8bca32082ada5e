namespace Eco.Ocl.Support
{
  #region Using directives
  using System;
  using Eco.ObjectRepresentation;
  #endregion

  /// <summary>
  /// Implementation of the PSM sum operation on timespan lists.
  /// </summary>
  public class TimeSpanSum : OclOperationBase
  {
    /// <summary>
    /// Evaluate the sum operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");

      // A null collection is not guarded here and would fail in the foreach.
      IElementCollection col = oclParameters.Values[0].Element as IElementCollection;
      TimeSpan totalSpan = TimeSpan.Zero;
      object span;
      foreach (IElement elem in col)
      {
        // Elements that convert to null are skipped, so an empty or all-null list sums to
        // TimeSpan.Zero.
        span = Support.ConvertElement(Support.TimeSpanType, elem);
        if (span != null)
          totalSpan += (TimeSpan)span;
      }

      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, totalSpan));
    }

    /// <summary>
    /// Initialize the operation's name, probably operands and result type
    /// </summary>
    protected override void Init()
    {
      InternalInit("sum", new IOclType[]{Support.TimeSpanListType}, Support.TimeSpanType);
    }
  }
}
