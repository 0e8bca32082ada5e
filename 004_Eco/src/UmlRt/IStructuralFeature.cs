namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a feature that holds a value in an object: an attribute or an association end.
  /// </summary>
  public interface IStructuralFeature : IFeature
  {
    /// <summary>
    /// Gets the type of the value; for a multi-valued association end, the type of its elements.
    /// </summary>
    IClassifier Type_ { get; }

    /// <summary>
    /// Gets the multiplicity of the feature.
    /// </summary>
    IMultiplicity Multiplicity { get; }

    /// <summary>
    /// Determines whether the value is derived rather than stored.
    /// </summary>
    bool IsDerived { get; }

    /// <summary>
    /// Gets the index of the feature in its owner's AllStructuralFeatures.
    /// </summary>
    int IndexInAllStructuralFeatures { get; }

    /// <summary>
    /// Gets the index that the generated code uses for the feature, or -1.
    /// </summary>
    int LoopbackIndex { get; }
  }
}
