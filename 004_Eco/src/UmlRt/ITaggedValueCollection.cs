namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the tagged values of a model element. A standard tag that is absent gives its default value.
  /// </summary>
  public interface ITaggedValueCollection
  {
    /// <summary>
    /// Gets the tagged value with the given tag. An absent tag gives a tagged value holding its default, or null when the tag has no default.
    /// </summary>
    ITaggedValue GetItemByTag(string tag);

    /// <summary>
    /// Gets the value for the given tag. An absent tag gives its default value, or "" when it has none.
    /// </summary>
    string ValueForTag(string tag);

    /// <summary>
    /// Gets the value for the given tag, or defaultValue when the tag is absent.
    /// </summary>
    string ValueForTag(string tag, string defaultValue);
  }
}
