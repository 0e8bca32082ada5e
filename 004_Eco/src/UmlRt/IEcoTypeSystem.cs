namespace Eco.UmlRt
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Defines the type system of a model: its classes, simple types, associations and packages.
  /// </summary>
  public interface IEcoTypeSystem : IModelElement
  {
    /// <summary>
    /// Determines whether the model was built without errors, so objects can be created.
    /// </summary>
    bool IsRunnable { get; }

    /// <summary>
    /// Determines whether the model can be reflected on.
    /// </summary>
    bool IsBrowsable { get; }

    /// <summary>
    /// Gets the errors found while the model was built, one a line.
    /// </summary>
    string NonRunnableReason { get; }

    /// <summary>
    /// Gets the errors found while the model was built.
    /// </summary>
    string[] Errors { get; }

    /// <summary>
    /// Gets all classes, each at the index of its InternalIndex.
    /// </summary>
    IClassCollection AllClasses { get; }

    /// <summary>
    /// Gets all simple types.
    /// </summary>
    IClassifierCollection AllDatatypes { get; }

    /// <summary>
    /// Gets all associations.
    /// </summary>
    IAssociationCollection AllAssociations { get; }

    /// <summary>
    /// Gets the top level packages.
    /// </summary>
    IPackageCollection Packages { get; }

    /// <summary>
    /// Gets all packages.
    /// </summary>
    IPackageCollection AllPackages { get; }

    /// <summary>
    /// Gets the standard types.
    /// </summary>
    IEcoPredefinedTypes PredefinedTypes { get; }

    /// <summary>
    /// Determines whether default regions are generated for the states of a region.
    /// </summary>
    bool GenerateDefaultRegions { get; }

    /// <summary>
    /// Gets the layout of the state machine drawings.
    /// </summary>
    string RegionDefinitions { get; }

    /// <summary>
    /// Gets a checksum of the model, for comparing models.
    /// </summary>
    int CheckSum { get; }

    /// <summary>
    /// Gets a class by its id, or null.
    /// </summary>
    IClass GetClassById(string id);

    /// <summary>
    /// Gets a classifier by its full name or by a unique short name, or null.
    /// </summary>
    IClassifier GetClassifierByName(string name);

    /// <summary>
    /// Gets the classifier of a .NET type, or null.
    /// </summary>
    IClassifier GetClassifierByType(Type t);

    /// <summary>
    /// Gets the class of a .NET type, or null.
    /// </summary>
    IClass GetClassByType(Type t);

    /// <summary>
    /// Gets or creates the tuple type with the given name and parts.
    /// </summary>
    ITupleType GetTupleType(string name, IList<ClassifierNamePair> parts);

    /// <summary>
    /// Gets or creates the tuple type with the given parts.
    /// </summary>
    ITupleType GetTupleType(IList<ClassifierNamePair> parts);

    /// <summary>
    /// Installs an assignment converter from one simple type to another.
    /// </summary>
    void InstallAssignConverter(Type fromType, Type toType, ITypeConverter converter);

    /// <summary>
    /// Installs a converter from one simple type to another.
    /// </summary>
    void InstallConverter(Type fromType, Type toType, ITypeConverter converter);
  }
}
