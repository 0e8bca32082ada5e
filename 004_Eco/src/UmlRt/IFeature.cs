namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a member of a classifier: an attribute, an association end or a method.
  /// </summary>
  public interface IFeature : IModelElement
  {
    /// <summary>
    /// Gets the kind of the feature.
    /// </summary>
    FeatureType FeatureType { get; }

    /// <summary>
    /// Gets the classifier that owns the feature.
    /// </summary>
    IClassifier Owner { get; }

    /// <summary>
    /// Gets the visibility of the feature.
    /// </summary>
    VisibilityKind Visibility { get; }
  }
}
