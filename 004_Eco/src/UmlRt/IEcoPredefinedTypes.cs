namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the standard types of a type system.
  /// </summary>
  public interface IEcoPredefinedTypes
  {
    /// <summary>
    /// Gets the collection type whose elements can be of any type.
    /// </summary>
    ICollectionType GenericCollectionType { get; }

    /// <summary>
    /// Gets the type of the null value, which conforms to every class.
    /// </summary>
    IClass NullType { get; }

    /// <summary>
    /// Gets the string type.
    /// </summary>
    ISimpleType String_ { get; }
  }
}
