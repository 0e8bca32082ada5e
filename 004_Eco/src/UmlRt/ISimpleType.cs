namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a simple (value) type: a primitive or an enumeration.
  /// </summary>
  public interface ISimpleType : IDataType
  {
    /// <summary>
    /// Gets the value that a new attribute of the type holds.
    /// </summary>
    object DefaultContent { get; }

    /// <summary>
    /// Converts a text to a value of the type.
    /// </summary>
    object AsObjectFromString(string value);
  }
}
