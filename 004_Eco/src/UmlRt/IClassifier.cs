namespace Eco.UmlRt
{
  using System;

  /// <summary>
  /// Defines a type of the model: a class, a simple type, a collection type or a tuple type.
  /// </summary>
  public interface IClassifier : IModelElement
  {
    /// <summary>
    /// Gets the .NET type that implements the classifier.
    /// </summary>
    Type ObjectType { get; }

    /// <summary>
    /// Gets the collection type whose elements are of this classifier.
    /// </summary>
    ICollectionType CollectionType { get; }

    /// <summary>
    /// Gets the kind of the classifier.
    /// </summary>
    ClassifierType ClassifierType { get; }

    /// <summary>
    /// Gets the type system that the classifier belongs to.
    /// </summary>
    IEcoTypeSystem TypeSystem { get; }

    /// <summary>
    /// Gets the direct super types.
    /// </summary>
    IClassifierCollection SuperTypes { get; }

    /// <summary>
    /// Gets the direct sub types.
    /// </summary>
    IClassifierCollection SubTypes { get; }

    /// <summary>
    /// Gets the features declared by the classifier itself.
    /// </summary>
    IFeatureCollection Features { get; }

    /// <summary>
    /// Determines whether the classifier is the given classifier or one of its subtypes.
    /// </summary>
    bool IsA(IClassifier classifier);

    /// <summary>
    /// Determines whether a value of this classifier can be used where the given classifier is expected.
    /// </summary>
    bool ConformsTo(IClassifier classifier);

    /// <summary>
    /// Gets the most specific classifier that both this and the given classifier conform to.
    /// </summary>
    IClassifier LeastCommonType(IClassifier classifier);

    /// <summary>
    /// Converts a value of this classifier to the given classifier.
    /// </summary>
    object ConvertAsObject(object value, IClassifier toType);
  }
}
