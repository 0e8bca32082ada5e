namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the kinds of collection of one element type.
  /// </summary>
  public interface ICollectionKinds
  {
    /// <summary>
    /// Gets the ordered-set collection type of the element type.
    /// </summary>
    ICollectionType OrderedSetType { get; }
  }
}
