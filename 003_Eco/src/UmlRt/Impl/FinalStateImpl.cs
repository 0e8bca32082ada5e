using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// A final state: reaching it completes its region. It has an entry action but no regions.
  /// </summary>
  public class FinalStateImpl : StateImpl, IFinalState
  {
    /// <summary>
    /// Creates a final state and adds it to its region.
    /// </summary>
    /// <param name="container">The region that holds the state.</param>
    /// <param name="name">The name of the state.</param>
    /// <param name="errorLogger">Receives the errors found when the state is added.</param>
    public FinalStateImpl(RegionImpl container, string name, IErrorLogger errorLogger)
      : base(container, name, errorLogger)
    {
    }

    /// <summary>
    /// A final state is a final state.
    /// </summary>
    public override bool IsFinalState
    {
      get { return true; }
    }

    /// <summary>
    /// Gets the name of the UML class that is directly modeled by this class.
    /// </summary>
    protected override string GetUmlClassName()
    {
      return "FinalState";
    }
  }
}
