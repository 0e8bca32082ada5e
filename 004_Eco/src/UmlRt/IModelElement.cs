namespace Eco.UmlRt
{
  /// <summary>
  /// Defines an element of the model: a named, identified carrier of tagged values.
  /// </summary>
  public interface IModelElement
  {
    /// <summary>
    /// Gets the name of the element.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the id of the element, or null when the model gave it none.
    /// </summary>
    string Id { get; }

    /// <summary>
    /// Gets the tagged values of the element.
    /// </summary>
    ITaggedValueCollection TaggedValues { get; }

    /// <summary>
    /// Gets the constraints of the element.
    /// </summary>
    IConstraintCollection Constraints { get; }

    /// <summary>
    /// Gets the package that owns the element, or null.
    /// </summary>
    IPackage Package { get; }

    /// <summary>
    /// Determines whether the element stands for the same model element as another.
    /// </summary>
    bool IsSame(IModelElement element);

    /// <summary>
    /// Gets a hash code that agrees with IsSame.
    /// </summary>
    int GetIsSameHashCode();
  }
}
