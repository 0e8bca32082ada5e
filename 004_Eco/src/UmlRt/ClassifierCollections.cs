namespace Eco.UmlRt
{
  using System.Collections;
  using System.Runtime.CompilerServices;

  #region IAttributeCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IAttribute objects.
  /// </summary>
  public interface IAttributeCollection : IStructuralFeatureCollection
  {
    /// <summary>
    /// Gets the IAttribute with a specificed name.
    /// </summary>
    IAttribute GetItemByName(string name);

    /// <summary>
    /// Gets the IAttribute at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IAttribute this[int index] { get; }
  }
  #endregion

  #region IClassCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IClass objects.
  /// </summary>
  public interface IClassCollection : ICollection
  {
    /// <summary>
    /// Gets the IClass with a specificed name.
    /// </summary>
    IClass GetItemByName(string name);

    /// <summary>
    /// Gets the IClass at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IClass this[int index] { get; }
  }
  #endregion

  #region IClassifierCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IClassifier objects.
  /// </summary>
  public interface IClassifierCollection : ICollection
  {
    /// <summary>
    /// Gets the IClassifier with a specificed name.
    /// </summary>
    IClassifier GetItemByName(string name);

    /// <summary>
    /// Gets the IClassifier at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IClassifier this[int index] { get; }
  }
  #endregion

  #region IConstraintCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IConstraint objects.
  /// </summary>
  public interface IConstraintCollection : ICollection
  {
    /// <summary>
    /// Gets the IConstraint with a specificed name.
    /// </summary>
    IConstraint GetItemByName(string name);

    /// <summary>
    /// Gets the IConstraint at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IConstraint this[int index] { get; }
  }
  #endregion

  #region IEnumerationLiteralCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IEnumerationLiteral objects.
  /// </summary>
  public interface IEnumerationLiteralCollection : ICollection
  {
    /// <summary>
    /// Gets the IEnumerationLiteral at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IEnumerationLiteral this[int index] { get; }
  }
  #endregion

  #region IMethodCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IMethod objects.
  /// </summary>
  public interface IMethodCollection : IFeatureCollection
  {
    /// <summary>
    /// Gets the IMethod with a specificed name.
    /// </summary>
    IMethod GetItemByName(string name);

    /// <summary>
    /// Gets the IMethod at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IMethod this[int index] { get; }
  }
  #endregion

  #region IPackageCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IPackage objects.
  /// </summary>
  public interface IPackageCollection : ICollection
  {
    /// <summary>
    /// Gets the IPackage with a specificed name.
    /// </summary>
    IPackage GetItemByName(string name);

    /// <summary>
    /// Gets the IPackage at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IPackage this[int index] { get; }
  }
  #endregion

  #region IParameterCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IParameter objects.
  /// </summary>
  public interface IParameterCollection : ICollection
  {
    /// <summary>
    /// Gets the IParameter with a specificed name.
    /// </summary>
    IParameter GetItemByName(string name);

    /// <summary>
    /// Gets the IParameter at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IParameter this[int index] { get; }
  }
  #endregion

  #region ISimpleTypeCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of ISimpleType objects.
  /// </summary>
  public interface ISimpleTypeCollection : ICollection
  {
    /// <summary>
    /// Gets the ISimpleType with a specificed name.
    /// </summary>
    ISimpleType GetItemByName(string name);

    /// <summary>
    /// Gets the ISimpleType at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    ISimpleType this[int index] { get; }
  }
  #endregion

  #region IStereotypeCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IStereotype objects.
  /// </summary>
  public interface IStereotypeCollection : ICollection
  {
    /// <summary>
    /// Gets the IStereotype with a specificed name.
    /// </summary>
    IStereotype GetItemByName(string name);

    /// <summary>
    /// Gets the IStereotype at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IStereotype this[int index] { get; }
  }
  #endregion

  #region IStructuralFeatureCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IStructuralFeature objects.
  /// </summary>
  public interface IStructuralFeatureCollection : IFeatureCollection
  {
    /// <summary>
    /// Gets the IStructuralFeature with a specificed name.
    /// </summary>
    IStructuralFeature GetItemByName(string name);

    /// <summary>
    /// Gets the IStructuralFeature at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IStructuralFeature this[int index] { get; }
  }
  #endregion
}
