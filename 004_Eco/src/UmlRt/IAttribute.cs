namespace Eco.UmlRt
{
  /// <summary>
  /// Defines an attribute of a class.
  /// </summary>
  public interface IAttribute : IStructuralFeature
  {
    /// <summary>
    /// Gets the initial value expression, or null.
    /// </summary>
    IActivity InitialValue { get; }

    /// <summary>
    /// Whether the attribute may hold null: its .NET type is a reference type or Nullable.
    /// </summary>
    bool AllowNull { get; }
  }
}
