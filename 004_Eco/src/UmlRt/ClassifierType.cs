namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the kinds of classifier.
  /// </summary>
  public enum ClassifierType
  {
    /// <summary>
    /// A class of the model.
    /// </summary>
    VanillaType,

    /// <summary>
    /// A class of the model.
    /// </summary>
    Class = VanillaType,

    /// <summary>
    /// A class of the model, as the type of a reference to an object.
    /// </summary>
    ObjectReference = VanillaType,

    /// <summary>
    /// A primitive simple type.
    /// </summary>
    Primitive,

    /// <summary>
    /// An enumeration type.
    /// </summary>
    Enumeration,

    /// <summary>
    /// An enumeration type.
    /// </summary>
    ClassifierTypeEnumeration = Enumeration,

    /// <summary>
    /// A collection type.
    /// </summary>
    Collection,

    /// <summary>
    /// A collection type.
    /// </summary>
    CollectionType = Collection,

    /// <summary>
    /// A tuple type.
    /// </summary>
    Tuple
  }
}
