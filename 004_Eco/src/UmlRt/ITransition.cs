namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a transition from one vertex of a state machine to another.
  /// </summary>
  public interface ITransition
  {
    /// <summary>
    /// Gets the vertex that the transition leaves.
    /// </summary>
    IVertex Source { get; }

    /// <summary>
    /// Gets the trigger that fires the transition, or null if the transition fires without one.
    /// </summary>
    ITrigger Trigger { get; }
  }
}
