namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a state in a region of a state machine. A state may hold regions of its own.
  /// </summary>
  public interface IState : IVertex, IRegionContainer
  {
    /// <summary>
    /// Gets the full name of the state in the state machine.
    /// </summary>
    new string FullStatemachineName { get; }

    /// <summary>
    /// Gets the attribute values that hold while the object is in the state: one part for the
    /// state attribute of its region and of each enclosing region that has one.
    /// </summary>
    IStateRepresentationPartCollection Representation { get; }

    /// <summary>
    /// Determines whether the state holds no regions.
    /// </summary>
    bool IsSimple { get; }

    /// <summary>
    /// Determines whether the state holds more than one region.
    /// </summary>
    bool IsOrthogonal { get; }

    /// <summary>
    /// Determines whether the state is a final state.
    /// </summary>
    bool IsFinalState { get; }

    /// <summary>
    /// Determines whether a transition without a trigger leaves the state.
    /// </summary>
    bool HasUntriggeredOutgoing { get; }

    /// <summary>
    /// Gets the action run when the state is entered.
    /// </summary>
    IActivity Entry { get; }

    /// <summary>
    /// Gets the action run when the state is left.
    /// </summary>
    IActivity Exit { get; }
  }
}
