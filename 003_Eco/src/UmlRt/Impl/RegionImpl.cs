using System;
using Eco.UmlRt;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// A region of a state machine, held by the state machine itself (a top-level region) or by a
  /// state. Vertices and transitions add themselves to it when they are created.
  /// </summary>
  public class RegionImpl : UmlRtElement, IRegion, IEcoRegion
  {
    private readonly IRegionContainer m_Container;
    private readonly VertexCollection m_Vertexes = new VertexCollection();
    private readonly StateNamedCollection m_States = new StateNamedCollection();
    private readonly TransitionCollection m_Transitions = new TransitionCollection();
    private IPseudostate m_InitialState;
    private IAttribute m_StateAttribute;

    /// <summary>
    /// Creates a region. The container adds it through its AddRegion.
    /// </summary>
    /// <param name="container">The state machine or state that holds the region.</param>
    /// <param name="name">The name of the region.</param>
    public RegionImpl(IRegionContainer container, string name)
      : base(name)
    {
      if (container == null)
        throw new ArgumentNullException("container");
      m_Container = container;
    }

    /// <summary>
    /// Gets the name of the UML class that is directly modeled by this class.
    /// </summary>
    protected override string GetUmlClassName()
    {
      return "Region";
    }

    /// <summary>
    /// Gets the transitions of the region.
    /// </summary>
    public ITransitionCollection Transitions
    {
      get { return m_Transitions; }
    }

    /// <summary>
    /// Gets the vertices of the region: its states and its initial state.
    /// </summary>
    public IVertexCollection Vertexes
    {
      get { return m_Vertexes; }
    }

    /// <summary>
    /// Gets the state machine or state that holds the region.
    /// </summary>
    public IRegionContainer Container
    {
      get { return m_Container; }
    }

    /// <summary>
    /// Gets the region extension, which is the region itself.
    /// </summary>
    [Obsolete("All properties moved to IRegion")]
    public IEcoRegion EcoRegion
    {
      get { return this; }
    }

    /// <summary>
    /// Gets the full name of the region: its own name for a top-level region, otherwise the full
    /// name of the state that holds it, a dot and its own name.
    /// </summary>
    public string FullStatemachineName
    {
      get
      {
        if (IsTopLevel)
          return Name;
        return m_Container.FullStatemachineName + "." + Name;
      }
    }

    /// <summary>
    /// Gets or sets the attribute that holds the state of the region, or null.
    /// </summary>
    public IAttribute StateAttribute
    {
      get { return m_StateAttribute; }
      set { m_StateAttribute = value; }
    }

    /// <summary>
    /// Gets the states directly in the region.
    /// </summary>
    public IStateNamedCollection States
    {
      get { return m_States; }
    }

    /// <summary>
    /// Gets the initial state of the region, or null if it has none.
    /// </summary>
    public IPseudostate InitialState
    {
      get { return m_InitialState; }
    }

    /// <summary>
    /// Gets the states of the region and, after each state, the states in its regions at any depth.
    /// </summary>
    public IStateCollection AllStates
    {
      get
      {
        StateCollection result = new StateCollection();
        AddAllStates(result, this);
        return result;
      }
    }

    private static void AddAllStates(StateCollection result, IRegion region)
    {
      foreach (IState state in region.States)
      {
        result.Add(state);
        foreach (IRegion nestedRegion in state.Regions)
          AddAllStates(result, nestedRegion);
      }
    }

    /// <summary>
    /// Determines whether the state lies in one of the regions, at any depth.
    /// </summary>
    internal static bool AnyContains(RegionCollection regions, IState state)
    {
      foreach (IRegion region in regions)
      {
        if (region.AllStates.Contains(state))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Determines whether the region is held by the state machine and not by a state.
    /// </summary>
    public bool IsTopLevel
    {
      get { return m_Container is IStateMachine; }
    }

    /// <summary>
    /// Gets the state machine that the region belongs to.
    /// </summary>
    public IStateMachine StateMachine
    {
      get
      {
        if (IsTopLevel)
          return (IStateMachine)m_Container;
        return ((IState)m_Container).Container.StateMachine;
      }
    }

    /// <summary>
    /// Adds a vertex created in this region. A vertex with the name of one already in the region,
    /// or a second initial state, is reported and left out.
    /// </summary>
    internal void AddVertex(VertexImpl vertex, IErrorLogger errorLogger)
    {
      if (m_Vertexes.GetItemByName(vertex.Name) != null)
      {
        errorLogger.InitializationError(true, InterfacesStringRes.sMultipleVertextesSameName(FullStatemachineName, vertex.Name));
        return;
      }
      IPseudostate pseudostate = vertex as IPseudostate;
      if (pseudostate != null && pseudostate.Kind == PseudostateKind.Initial)
      {
        if (m_InitialState != null)
        {
          errorLogger.InitializationError(true, InterfacesStringRes.sRegionHasMultipleInitialStates(FullStatemachineName));
          return;
        }
        m_InitialState = pseudostate;
      }
      m_Vertexes.Add(vertex);
      IState state = vertex as IState;
      if (state != null)
        m_States.Add(state);
    }

    /// <summary>
    /// Adds a transition created in this region.
    /// </summary>
    internal void AddTransition(TransitionImpl transition)
    {
      m_Transitions.Add(transition);
    }
  }
}
