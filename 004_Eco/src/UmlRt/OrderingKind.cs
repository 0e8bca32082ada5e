namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the ordering of a multi-valued association end.
  /// </summary>
  public enum OrderingKind
  {
    /// <summary>
    /// The order of the links is not kept.
    /// </summary>
    Unordered,

    /// <summary>
    /// The order of the links is kept.
    /// </summary>
    Ordered,

    /// <summary>
    /// The order of the links is kept.
    /// </summary>
    ordered = Ordered
  }
}
