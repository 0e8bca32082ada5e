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

    /// <summary>
    /// Gets the vertex that the transition enters.
    /// </summary>
    IVertex Target { get; }

    /// <summary>
    /// Gets the condition that must hold for the transition to fire; an empty body always holds.
    /// </summary>
    IActivity Guard { get; }

    /// <summary>
    /// Gets the action run when the transition fires.
    /// </summary>
    IActivity Effect { get; }
  }
}
