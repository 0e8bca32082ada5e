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
    /// Whether a derived feature can also be written, its value then being derived back.
    /// </summary>
    bool IsReverseDerived { get; }

    /// <summary>
    /// Whether the feature's values are stored: it is not derived, not tagged transient, and its
    /// owner is persistent.
    /// </summary>
    bool Persistent { get; }

    /// <summary>
    /// Gets the index of the feature in its owner's AllStructuralFeatures.
    /// </summary>
    int IndexInAllStructuralFeatures { get; }

    /// <summary>
    /// Gets the index that the generated code uses for the feature, or -1.
    /// </summary>
    int LoopbackIndex { get; }

    /// <summary>
    /// Whether the feature's value is kept in its owner's own stored data: attributes and
    /// embedded single ends are; multi ends and ends kept through link objects are not.
    /// </summary>
    bool IsStoredInObject { get; }

    /// <summary>
    /// When the feature's value is written to the persistent store.
    /// </summary>
    SaveAction SaveAction { get; }

    /// <summary>
    /// Whether the feature is left out when its object is fetched, and read only when asked for.
    /// </summary>
    bool IsDelayedFetch { get; }

    /// <summary>
    /// For a derived feature whose code derives it: the method of the owner's object type that
    /// does so; null when there is none.
    /// </summary>
    System.Reflection.MethodInfo DeriveAndSubscribeMethod { get; }

    /// <summary>
    /// Whether DeriveAndSubscribeMethod only computes the value (its reads are subscribed to
    /// automatically), rather than subscribing by itself.
    /// </summary>
    bool IsAutoDerived { get; }
  }
}
