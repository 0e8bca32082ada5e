namespace Eco.UmlRt
{
  /// <summary>
  /// Defines an event that is triggered.
  /// </summary>
  public interface ITrigger
  {
    /// <summary>
    /// Name of the trigger.
    /// </summary>
    string Name { get; }
  }
}
