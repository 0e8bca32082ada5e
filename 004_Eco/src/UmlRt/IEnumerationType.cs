namespace Eco.UmlRt
{
  /// <summary>
  /// Defines an enumeration type.
  /// </summary>
  public interface IEnumerationType : ISimpleType
  {
    /// <summary>
    /// Gets the literals of the enumeration.
    /// </summary>
    IEnumerationLiteralCollection Literals { get; }
  }
}
