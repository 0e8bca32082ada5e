namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the name of a state.
  /// </summary>
  public interface IStateName
  {
    /// <summary>
    /// Gets the name.
    /// </summary>
    string Name { get; }
  }
}
