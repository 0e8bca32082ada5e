namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a part of the representation of a state.
  /// </summary>
  public interface IStateRepresentationPart
  {
    /// <summary>
    /// Gets the attribute.
    /// </summary>
    IAttribute Attribute { get; }

    /// <summary>
    /// Gets the value.
    /// </summary>
    object Value { get; }
  }
}
