namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a classifier that has structural features: a class or a tuple type.
  /// </summary>
  public interface IFeaturedType : IClassifier
  {
    /// <summary>
    /// Gets all structural features, inherited ones first, in the order of their indexes.
    /// </summary>
    IStructuralFeatureCollection AllStructuralFeatures { get; }
  }
}
