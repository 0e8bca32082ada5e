namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a tag and its value.
  /// </summary>
  public interface ITaggedValue
  {
    /// <summary>
    /// Gets the tag.
    /// </summary>
    string Tag { get; }

    /// <summary>
    /// Gets the value.
    /// </summary>
    string Value { get; }
  }
}
