namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a vertex in a region of a state machine: a state or a pseudostate.
  /// </summary>
  public interface IVertex : IModelElement
  {
    /// <summary>
    /// Gets the region that holds the vertex.
    /// </summary>
    IRegion Container { get; }

    /// <summary>
    /// Gets the full name of the vertex in the state machine: the names of the enclosing regions and
    /// states and its own, separated by dots.
    /// </summary>
    string FullStatemachineName { get; }

    /// <summary>
    /// Gets the transitions that leave the vertex.
    /// </summary>
    ITransitionCollection Outgoing { get; }
  }
}
