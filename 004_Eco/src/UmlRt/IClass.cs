namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a class of the model.
  /// </summary>
  public interface IClass : IFeaturedType
  {
    /// <summary>
    /// Gets the direct super class, or null for the root class.
    /// </summary>
    IClass SuperClass { get; }

    /// <summary>
    /// Gets all methods of the class, inherited ones included.
    /// </summary>
    IMethodCollection AllMethods { get; }

    /// <summary>
    /// Gets the association when the class is an association (link) class, otherwise null.
    /// </summary>
    IAssociation Association { get; }

    /// <summary>
    /// Determines whether the class is the class of an association.
    /// </summary>
    bool IsAssociationClass { get; }

    /// <summary>
    /// Determines whether the class is the class of an association.
    /// </summary>
    bool IsLinkClass { get; }

    /// <summary>
    /// Determines whether the class can have no direct instances.
    /// </summary>
    bool IsAbstract { get; }

    /// <summary>
    /// Determines whether the class was created by the type system rather than modeled.
    /// </summary>
    bool IsImplicit { get; }

    /// <summary>
    /// Determines whether objects of the class are effectively persistent.
    /// </summary>
    bool Persistent { get; }

    /// <summary>
    /// Determines whether objects of the class are versioned.
    /// </summary>
    bool Versioned { get; }

    /// <summary>
    /// Gets the state machine of the class, or null.
    /// </summary>
    IStateMachine StateMachine { get; }

    /// <summary>
    /// Gets the expression that gives the default string representation of an object.
    /// </summary>
    string DefaultStringRepresentation { get; }

    /// <summary>
    /// Gets the index in AllStructuralFeatures of the first feature declared in this class.
    /// </summary>
    int FirstOwnStructuralFeatureIndex { get; }

    /// <summary>
    /// Gets the index of the class in the type system's AllClasses.
    /// </summary>
    int InternalIndex { get; }

    /// <summary>
    /// Determines whether the default region is generated for the class.
    /// </summary>
    bool GenerateDefaultRegion { get; }

    /// <summary>
    /// Gets the behaviour for update conflicts of objects of the class.
    /// </summary>
    OptimisticLockingMode OptimisticLockingMode { get; }

    /// <summary>
    /// Gets the OCL derivation expression of a feature, or "" when it has none.
    /// </summary>
    string GetDerivationOcl(IStructuralFeature feature);

    /// <summary>
    /// Gets the index in AllStructuralFeatures of the feature with the given loopback index, or -1.
    /// </summary>
    int GetStructuralFeatureIndexByLoopbackIndex(int loopbackIndex);
  }
}
