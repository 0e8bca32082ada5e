namespace Eco.UmlRt
{
  using System;

  /// <summary>
  /// Defines a region of a state machine.
  /// </summary>
  public interface IRegion : IModelElement
  {
    /// <summary>
    /// Gets the transitions of the region.
    /// </summary>
    ITransitionCollection Transitions { get; }

    /// <summary>
    /// Gets the vertexes of the region.
    /// </summary>
    IVertexCollection Vertexes { get; }

    /// <summary>
    /// Gets the container of the region.
    /// </summary>
    IRegionContainer Container { get; }

    /// <summary>
    /// Gets the region extension.
    /// </summary>
    [Obsolete("All properties moved to IRegion")]
    IEcoRegion EcoRegion { get; }

    /// <summary>
    /// Gets the full name of the state machine.
    /// </summary>
    string FullStatemachineName { get; }

    /// <summary>
    /// Gets the attribute that holds the state.
    /// </summary>
    IAttribute StateAttribute { get; }

    /// <summary>
    /// Gets the states of the region.
    /// </summary>
    IStateNamedCollection States { get; }

    /// <summary>
    /// Gets the initial state.
    /// </summary>
    IPseudostate InitialState { get; }

    /// <summary>
    /// Gets all states of the region.
    /// </summary>
    IStateCollection AllStates { get; }

    /// <summary>
    /// Determines whether the region is on the top level.
    /// </summary>
    bool IsTopLevel { get; }

    /// <summary>
    /// Gets the state machine of the region.
    /// </summary>
    IStateMachine StateMachine { get; }
  }
}
