using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// A regular state: a simple state, or a composite one when regions are nested in it.
  /// </summary>
  public class RegularStateImpl : StateImpl
  {
    /// <summary>
    /// Creates a regular state and adds it to its region.
    /// </summary>
    /// <param name="container">The region that holds the state.</param>
    /// <param name="name">The name of the state.</param>
    /// <param name="errorLogger">Receives the errors found when the state is added.</param>
    public RegularStateImpl(RegionImpl container, string name, IErrorLogger errorLogger)
      : base(container, name, errorLogger)
    {
    }

    /// <summary>
    /// Gets the name of the UML class that is directly modeled by this class.
    /// </summary>
    protected override string GetUmlClassName()
    {
      return "State";
    }
  }
}
