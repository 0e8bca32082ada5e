namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the kind of a pseudostate.
  /// </summary>
  public enum PseudostateKind
  {
    /// <summary>
    /// The initial state of a region.
    /// </summary>
    Initial
  }

  /// <summary>
  /// Defines a pseudostate in a region.
  /// </summary>
  public interface IPseudostate : IVertex, IModelElement
  {
    /// <summary>
    /// Gets the kind of the pseudostate.
    /// </summary>
    PseudostateKind Kind { get; }
  }
}
