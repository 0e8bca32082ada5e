using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// The initial pseudostate of a region: its untriggered transitions lead into the region.
  /// </summary>
  public class InitialStateImpl : VertexImpl, IPseudostate
  {
    /// <summary>
    /// Creates the initial state and makes it the initial state of its region. A second initial
    /// state in the region is reported on the error logger.
    /// </summary>
    /// <param name="container">The region that holds the initial state.</param>
    /// <param name="name">The name of the initial state.</param>
    /// <param name="errorLogger">Receives the errors found when the initial state is added.</param>
    public InitialStateImpl(RegionImpl container, string name, IErrorLogger errorLogger)
      : base(container, name, errorLogger)
    {
    }

    /// <summary>
    /// Gets the name of the UML class that is directly modeled by this class.
    /// </summary>
    protected override string GetUmlClassName()
    {
      return "Pseudostate";
    }

    /// <summary>
    /// Gets the kind of the pseudostate, which is Initial.
    /// </summary>
    public PseudostateKind Kind
    {
      get { return PseudostateKind.Initial; }
    }
  }
}
