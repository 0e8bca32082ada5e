namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the kinds of feature.
  /// </summary>
  public enum FeatureType
  {
    /// <summary>
    /// An attribute.
    /// </summary>
    Attribute,

    /// <summary>
    /// An attribute.
    /// </summary>
    FeatureTypeAttribute = Attribute,

    /// <summary>
    /// An attribute.
    /// </summary>
    BOA_ATTRIBUTE = Attribute,

    /// <summary>
    /// An association end.
    /// </summary>
    AssociationEnd,

    /// <summary>
    /// An association end.
    /// </summary>
    Role = AssociationEnd,

    /// <summary>
    /// An association end.
    /// </summary>
    BOA_ASSOCIATIONEND = AssociationEnd,

    /// <summary>
    /// A method.
    /// </summary>
    Method,

    /// <summary>
    /// A method.
    /// </summary>
    FeatureTypeOperation = Method
  }
}
