using System;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// The state machine of a class. It holds the top-level regions, the state attributes and the
  /// triggers, and finds vertices by their full names. The StateMachineReader builds it; errors
  /// found while building are reported to the type system.
  /// </summary>
  public class StateMachineImpl : UmlRtElementWithSystem, IStateMachine, IEcoRegionContainer, IErrorLogger
  {
    private readonly UmlClass m_OwnerClass;
    private readonly RegionCollection m_Regions = new RegionCollection();
    private readonly AttributeCollection m_AllStateAttributes = new AttributeCollection();
    /// <summary>
    /// Filled by InitializePartialNameDictionaries, so it holds only the vertices of the machine's own
    /// regions, not those of regions added later from a super class.
    /// </summary>
    private readonly Dictionary<string, VertexImpl> m_VertexImplByFullName = new Dictionary<string, VertexImpl>(StringComparer.Ordinal);
    /// <summary>
    /// Built on first use from the trigger methods of the owning class.
    /// </summary>
    private Dictionary<string, ITrigger> m_TriggerByName;
    private bool m_IsEcoified;

    /// <summary>
    /// Creates the state machine of a class.
    /// </summary>
    /// <param name="name">The name of the state machine.</param>
    /// <param name="typeSystem">The type system of the class.</param>
    /// <param name="ownerClass">The class that the state machine belongs to.</param>
    public StateMachineImpl(string name, IEcoTypeSystem typeSystem, UmlClass ownerClass)
      : base(name, typeSystem)
    {
      if (ownerClass == null)
        throw new ArgumentNullException("ownerClass");
      m_OwnerClass = ownerClass;
    }

    /// <summary>
    /// Gets the name of the UML class that is directly modeled by this class.
    /// </summary>
    protected override string GetUmlClassName()
    {
      return "StateMachine";
    }

    /// <summary>
    /// Gets the top-level regions.
    /// </summary>
    public IRegionCollection Regions
    {
      get { return m_Regions; }
    }

    /// <summary>
    /// Gets the attributes that hold the states of the regions. The own regions' attributes are added
    /// by <see cref="Ecoify"/>; the type system adds those of inherited regions.
    /// </summary>
    public IAttributeCollection AllStateAttributes
    {
      get { return m_AllStateAttributes; }
    }

    /// <summary>
    /// Gets the name of the state machine. It is not part of the full names of its regions and
    /// vertices, which start with the name of their top-level region.
    /// </summary>
    public string FullStatemachineName
    {
      get { return Name; }
    }

    /// <summary>
    /// Gets the region container extension, which is the state machine itself.
    /// </summary>
    [Obsolete("All properties moved to IRegionContainer")]
    public IEcoRegionContainer EcoRegionContainer
    {
      get { return this; }
    }

    /// <summary>
    /// Determines whether the state lies in one of the regions, at any depth.
    /// </summary>
    public bool Contains(IState state)
    {
      return RegionImpl.AnyContains(m_Regions, state);
    }

    /// <summary>
    /// Adds a top-level region. A region with the name of one already added is reported and left
    /// out.
    /// </summary>
    public void AddRegion(RegionImpl region, IErrorLogger errorLogger)
    {
      if (region == null)
        throw new ArgumentNullException("region");
      if (m_Regions.GetItemByName(region.Name) != null)
        errorLogger.InitializationError(true, InterfacesStringRes.sStatemachineMultipleRegionsSameName(Name, region.Name));
      else
        m_Regions.Add(region);
    }

    /// <summary>
    /// Gets the attribute of the owning class that holds the state of a region.
    /// </summary>
    /// <param name="name">The name of the attribute.</param>
    /// <param name="reportErrors">Whether a name that is not an attribute of the class is reported
    /// as an error.</param>
    /// <returns>The attribute, or null if the class has no attribute with that name.</returns>
    public IAttribute GetStateAttribute(string name, bool reportErrors)
    {
      IAttribute attribute = m_OwnerClass.AllStructuralFeatures.GetItemByName(name) as IAttribute;
      if (attribute == null && reportErrors)
        ReportError(InterfacesStringRes.sStateAttributeNotAnAttributeOnClass(name, m_OwnerClass.Name));
      return attribute;
    }

    /// <summary>
    /// Fills the lookup of vertices by full name from all regions, nested ones included. It must run
    /// after all vertices are built and before transitions look up their ends.
    /// </summary>
    public void InitializePartialNameDictionaries()
    {
      m_VertexImplByFullName.Clear();
      foreach (IRegion region in m_Regions)
        AddVertexNames(region);
    }

    private void AddVertexNames(IRegion region)
    {
      foreach (IVertex vertex in region.Vertexes)
      {
        // Names are unique within a region, so a clash can only come from a region inherited
        // with the same name; the first vertex keeps the name.
        if (!m_VertexImplByFullName.ContainsKey(vertex.FullStatemachineName))
          m_VertexImplByFullName.Add(vertex.FullStatemachineName, (VertexImpl)vertex);
        IState state = vertex as IState;
        if (state != null)
        {
          foreach (IRegion nestedRegion in state.Regions)
            AddVertexNames(nestedRegion);
        }
      }
    }

    /// <summary>
    /// Gets a vertex by its full name, such as "Main.Idle" or "Main.Busy.Work.Step".
    /// </summary>
    /// <returns>The vertex, or null if no vertex has that name.</returns>
    public VertexImpl GetVertexImplByFullName(string fullName)
    {
      VertexImpl vertex;
      if (fullName != null && m_VertexImplByFullName.TryGetValue(fullName, out vertex))
        return vertex;
      return null;
    }

    /// <summary>
    /// Gets the vertex with the full name, or else the only vertex whose full name ends with the
    /// name's parts ("Busy.Work" finds "Main.Busy.Work").
    /// </summary>
    /// <returns>The vertex, or null if none or several match.</returns>
    public IVertex GetVertexByPartialName(string name)
    {
      if (string.IsNullOrEmpty(name))
        return null;
      VertexImpl result = GetVertexImplByFullName(name);
      if (result != null)
        return result;
      string suffix = "." + name;
      foreach (KeyValuePair<string, VertexImpl> entry in m_VertexImplByFullName)
      {
        if (entry.Key.EndsWith(suffix, StringComparison.Ordinal))
        {
          if (result != null)
            return null;
          result = entry.Value;
        }
      }
      return result;
    }

    /// <summary>
    /// Gets the region with the full name, such as "Main" or "Main.Busy.Work", or else the only
    /// region whose full name ends with the name's parts ("Busy.Work" finds "Main.Busy.Work").
    /// </summary>
    /// <returns>The region, or null if none or several match.</returns>
    public IRegion GetRegionByPartialName(string name)
    {
      if (string.IsNullOrEmpty(name))
        return null;
      List<IRegion> allRegions = new List<IRegion>();
      foreach (IRegion region in m_Regions)
        AddAllRegions(allRegions, region);
      foreach (IRegion region in allRegions)
      {
        if (string.Equals(region.FullStatemachineName, name, StringComparison.Ordinal))
          return region;
      }
      string suffix = "." + name;
      IRegion result = null;
      foreach (IRegion region in allRegions)
      {
        if (region.FullStatemachineName.EndsWith(suffix, StringComparison.Ordinal))
        {
          if (result != null)
            return null;
          result = region;
        }
      }
      return result;
    }

    private static void AddAllRegions(List<IRegion> result, IRegion region)
    {
      result.Add(region);
      foreach (IState state in region.States)
      {
        foreach (IRegion nestedRegion in state.Regions)
          AddAllRegions(result, nestedRegion);
      }
    }

    /// <summary>
    /// Gets a trigger by name. The triggers are the trigger methods of the owning class. While the
    /// machine is built (before <see cref="Ecoify"/>), a name that is not a trigger is reported.
    /// </summary>
    /// <returns>The trigger, or null if the class has no trigger method with that name.</returns>
    public ITrigger GetTriggerByName(string name)
    {
      EnsureTriggers();
      ITrigger trigger;
      if (name != null && m_TriggerByName.TryGetValue(name, out trigger))
        return trigger;
      if (!m_IsEcoified)
      {
        if (name != null && m_OwnerClass.AllMethods.GetItemByName(name) != null)
          ReportError(InterfacesStringRes.sIsTriggerNotSet(name, m_OwnerClass.Name));
        else
          ReportError(InterfacesStringRes.sTriggerIsNotAMethodOnClass(name, m_OwnerClass.Name));
      }
      return null;
    }

    private void EnsureTriggers()
    {
      if (m_TriggerByName != null)
        return;
      Dictionary<string, ITrigger> triggers = new Dictionary<string, ITrigger>(StringComparer.Ordinal);
      foreach (IMethod method in m_OwnerClass.AllMethods)
      {
        // AllMethods holds one method per name, the first of any overloads.
        if (method.IsTrigger && !triggers.ContainsKey(method.Name))
          triggers.Add(method.Name, new MethodTriggerImpl(method));
      }
      m_TriggerByName = triggers;
    }

    /// <summary>
    /// Completes the state machine after all regions, vertices and transitions are built: collects
    /// the state attributes of all regions and checks that no transition out of an initial state
    /// has a trigger. After this, unknown trigger names are no longer reported.
    /// </summary>
    public void Ecoify()
    {
      foreach (IRegion region in m_Regions)
        EcoifyRegion(region);
      m_IsEcoified = true;
    }

    private void EcoifyRegion(IRegion region)
    {
      if (region.StateAttribute != null && !m_AllStateAttributes.Contains(region.StateAttribute))
        m_AllStateAttributes.Add(region.StateAttribute);
      foreach (ITransition transition in region.Transitions)
      {
        if (transition.Source is IPseudostate && transition.Trigger != null)
          ReportError(InterfacesStringRes.sTriggersNotAllowedFromInitialState(transition.Source.FullStatemachineName, transition.Trigger.Name));
      }
      foreach (IState state in region.States)
      {
        foreach (IRegion nestedRegion in state.Regions)
          EcoifyRegion(nestedRegion);
      }
    }

    /// <summary>
    /// Reports an error of the state machine through the type system. The type system stays
    /// browsable.
    /// </summary>
    private void ReportError(string message)
    {
      InitializationError(true, message);
    }
  }
}
