namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the type of a collection of elements.
  /// </summary>
  public interface ICollectionType : IClassifier
  {
    /// <summary>
    /// Gets the type of the elements.
    /// </summary>
    IClassifier ElementType { get; }

    /// <summary>
    /// Gets the kinds of collection of the same element type.
    /// </summary>
    ICollectionKinds CollectionKinds { get; }
  }
}
