namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the aggregation of an association end.
  /// </summary>
  public enum AggregationKind
  {
    /// <summary>
    /// No aggregation.
    /// </summary>
    None,

    /// <summary>
    /// The class at the end aggregates the other end's objects.
    /// </summary>
    Aggregate,

    /// <summary>
    /// The class at the end owns the other end's objects.
    /// </summary>
    Composite
  }
}
