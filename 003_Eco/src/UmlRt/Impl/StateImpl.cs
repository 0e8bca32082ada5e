using System;
using Eco.UmlRt;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// Base of the states of a state machine: a state has entry and exit actions and may hold regions.
  /// </summary>
  public abstract class StateImpl : VertexImpl, IState, IEcoRegionContainer
  {
    private readonly RegionCollection m_Regions = new RegionCollection();
    private IActivity m_Entry;
    private IActivity m_Exit;

    /// <summary>
    /// Creates a state and adds it to its region.
    /// </summary>
    /// <param name="container">The region that holds the state.</param>
    /// <param name="name">The name of the state.</param>
    /// <param name="errorLogger">Receives the errors found when the state is added.</param>
    protected StateImpl(RegionImpl container, string name, IErrorLogger errorLogger)
      : base(container, name, errorLogger)
    {
    }

    /// <summary>
    /// Gets the regions nested in the state.
    /// </summary>
    public IRegionCollection Regions
    {
      get { return m_Regions; }
    }

    /// <summary>
    /// Gets the region container extension, which is the state itself.
    /// </summary>
    [Obsolete("All properties moved to IRegionContainer")]
    public IEcoRegionContainer EcoRegionContainer
    {
      get { return this; }
    }

    /// <summary>
    /// Gets or sets the action run when the state is entered.
    /// </summary>
    public IActivity Entry
    {
      get { return m_Entry; }
      set { m_Entry = value; }
    }

    /// <summary>
    /// Gets or sets the action run when the state is left.
    /// </summary>
    public IActivity Exit
    {
      get { return m_Exit; }
      set { m_Exit = value; }
    }

    /// <summary>
    /// Determines whether the state lies in one of the state's regions, at any depth. A state does
    /// not contain itself.
    /// </summary>
    public bool Contains(IState state)
    {
      return RegionImpl.AnyContains(m_Regions, state);
    }

    /// <summary>
    /// Adds a region nested in the state. A region with the name of one already added is reported
    /// and left out.
    /// </summary>
    public void AddRegion(RegionImpl region, IErrorLogger errorLogger)
    {
      if (region == null)
        throw new ArgumentNullException("region");
      if (m_Regions.GetItemByName(region.Name) != null)
        errorLogger.InitializationError(true, InterfacesStringRes.sStateMultipleRegionsSameName(FullStatemachineName, region.Name));
      else
        m_Regions.Add(region);
    }
  }
}
