namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a literal of an enumeration type.
  /// </summary>
  public interface IEnumerationLiteral : IModelElement
  {
    /// <summary>
    /// Gets the value of the literal.
    /// </summary>
    object Value { get; }
  }
}
