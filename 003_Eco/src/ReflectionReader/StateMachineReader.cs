/*
 * Builds a runtime state machine for a UML class from its transport description in two passes over
 * the same region tree. The first pass creates regions and vertices recursively and records each
 * region against the transport it came from. The second pass runs after the partial-name
 * dictionaries are initialized: it creates transitions by looking up source and target vertices by
 * name, prefixed with the top-level transport's name. The state machine being built also serves as
 * the error logger. Read wraps the whole build so that any exception is reported to the class and
 * turned into a null result.
 */
using System;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using System.Globalization;
using Eco.Interfaces;


namespace Eco.ReflectionReader
{
  /// <summary>
  /// Class for building a StateMachine from a StateMachineTransport using Eco.UmlRt.Impl.
  /// </summary>
  public class StateMachineReader
  {
    /// <summary>
    /// Filled during the first pass and read during the transition pass, so that each transition is
    /// created in the region built from the same transport.
    /// </summary>
    private readonly Dictionary<RegionTransport,RegionImpl>  m_RegionByRegionTransport = new Dictionary<RegionTransport,RegionImpl>();
    /// <summary>
    /// Set to the state machine under construction before any region or vertex is created, so every
    /// vertex constructor gets it.
    /// </summary>
    private IErrorLogger m_ErrorLogger = null;

    /// <summary>
    /// Recursive through BuildRegularState: nested regions come back here with the owning state as
    /// their container, so the built tree mirrors the transport nesting to any depth.
    /// </summary>
    private RegionImpl BuildRegionAndStates(RegionTransport reg,IRegionContainer container, StateMachineImpl stateMachine)
    {
      RegionImpl region = new RegionImpl(container, reg.Name);
      // An empty name means the region has no state attribute, and the lookup is skipped.
      if (reg.StateAttribute != "")
        region.StateAttribute = stateMachine.GetStateAttribute(reg.StateAttribute, true);

      // Must be registered here; BuildRegionTransitions indexes this dictionary and would throw
      // KeyNotFoundException for a region not built in this pass.
      m_RegionByRegionTransport[reg] = region;

      foreach (VertexTransport vtx in reg.Vertexes)
      {
        // Vertex kinds other than these three are skipped and produce no vertex.
        switch (vtx.Kind)
        {
          case VertexKind.RegularState:
            BuildRegularState(vtx, region, stateMachine);
            break;
          case VertexKind.InitialState:
            // The initial state is not kept in a local, and unlike the other kinds no entry
            // activity or representation is set on it.
            new InitialStateImpl(region, vtx.Name, m_ErrorLogger);
            break;
          case VertexKind.FinalState:
            BuildFinalStateState(vtx, region);
            break;
        }
      }
      return region;
    }

    private StateImpl BuildRegularState(VertexTransport vtx, RegionImpl reg, StateMachineImpl stateMachine)
    {
      StateImpl state = new RegularStateImpl(reg, vtx.Name, m_ErrorLogger);
      foreach (RegionTransport region in vtx.Regions)
      {
        state.AddRegion(BuildRegionAndStates(region, state, stateMachine),m_ErrorLogger);
      }
      // Entry and exit are set after the nested regions are built; the representation tag is
      // copied from the transport.
      state.Entry = new OclActivity(vtx.Entry);
      state.Exit = new OclActivity(vtx.Exit);
      state.TaggedValueImpl.SetValue(EcoTaggedValues.Representation.Tag, vtx.Representation);
      return state;
    }

    private StateMachineImpl BuildStatemachine(string name,ICollection<StateMachineTransport> stateMachineTransports, UmlClass umlClass)
    {
      StateMachineImpl sm = new StateMachineImpl(name,umlClass.TypeSystem,umlClass);
      
      // Assigned before the regions are built, because vertex and region construction below passes
      // this logger on.
      m_ErrorLogger = sm;
      umlClass.StateMachine = sm;
      foreach (StateMachineTransport transport in stateMachineTransports)
      {
        sm.AddRegion(BuildRegionAndStates(transport, sm,sm), m_ErrorLogger);
      }
      // Runs between the two passes, after every vertex exists and before any transition looks a
      // vertex up by name.
      sm.InitializePartialNameDictionaries();
      foreach (StateMachineTransport transport in stateMachineTransports)
      {
        // For a top-level transport named "Main" and a transition source "Idle", the lookup name
        // becomes "Main.Idle".
        string namePrefix = transport.Name + '.';
        BuildRegionTransitions(transport, sm, namePrefix );
      }
      // Called only after all regions, vertices and transitions are in place.
      sm.Ecoify();
      return sm;
    }

    private TransitionImpl BuildTransition(TransitionTransport trans, RegionImpl region, StateMachineImpl stateMachine,string namePrefix)
    {
      // Both ends are resolved before either null check. A missing end throws ArgumentException,
      // which ends the whole build and is caught in Read.
      VertexImpl sourceVtx = stateMachine.GetVertexImplByFullName(namePrefix + trans.Source);
      VertexImpl targetVtx = stateMachine.GetVertexImplByFullName(namePrefix + trans.Target);
      if (sourceVtx == null)
      {
        throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, InterfacesStringRes.sSourceIsNotAVertex(namePrefix, trans.Source)),"Trans");
      }
      if (targetVtx == null)
      {
        throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, InterfacesStringRes.sTargetIsNotAVertex(namePrefix,trans.Target)), "Trans");
      }

      TransitionImpl newTrans = new TransitionImpl(region, sourceVtx, targetVtx);
      newTrans.Guard = new OclExpression(trans.Guard);
      newTrans.Effect = new OclActivity(trans.Effect);
      // An empty trigger name leaves the transition without a trigger.
      if (trans.Trigger != "")
      {
        newTrans.Trigger = stateMachine.GetTriggerByName(trans.Trigger);
      }
      return newTrans;
    }

    /// <summary>
    /// Walks the same tree as BuildRegionAndStates: first the region's own transitions, then the
    /// regions nested in its regular states. The same top-level prefix is passed unchanged at every
    /// depth.
    /// </summary>
    private void BuildRegionTransitions(RegionTransport reg, StateMachineImpl stateMachine,string namePrefix)
    {
      RegionImpl  region=m_RegionByRegionTransport[reg];
      foreach (TransitionTransport trans in reg.Transitions)
      {
        // The returned transition is not used here.
        BuildTransition(trans, region, stateMachine, namePrefix);
      }
      foreach (VertexTransport vtx in reg.Vertexes)
      {
        // Only regular states can hold nested regions, so the other kinds have nothing to walk.
        switch (vtx.Kind)
        {
          case VertexKind.RegularState:
            foreach (RegionTransport nestedreg in vtx.Regions)
            {
              BuildRegionTransitions(nestedreg, stateMachine, namePrefix);
            }
            break;
          case VertexKind.InitialState:
            break;
        }
      }
    }

    /// <summary>
    /// Construct a state machine from a transport format (a collection of StateMachineTransport).
    /// </summary>
    /// <param name="name">The name of the state machine.</param>
    /// <param name="stateMachineTransports">A list of state machine transports</param>
    /// <param name="umlClass">the umlClass the state machine should be attached to.</param>
    /// <returns>A StateMachineImpl object, or null if there were errors during read.</returns>
    public static StateMachineImpl Read(string name, ICollection<StateMachineTransport> stateMachineTransports,
      UmlClass umlClass)
    {
      try
      {
      // A fresh reader for each call keeps the region dictionary and the logger from carrying over
      // between state machines.
      return new StateMachineReader().BuildStatemachine(name,stateMachineTransports, umlClass);
      }
      catch (Exception e)
      {
        // Catches every exception from the build, including a missing transition end, and reports
        // its full text to the class.
        umlClass.InitializationError(false, InterfacesStringRes.sErrorBuildingStateMachineFromTransportFormat(e.ToString()));
        return null; 
      }
    }

    /// <summary>
    /// Final states get an entry activity and a representation tag, but no exit activity and no
    /// nested regions.
    /// </summary>
    private FinalStateImpl BuildFinalStateState(VertexTransport vtx,
      RegionImpl reg)
    {
      FinalStateImpl state = new FinalStateImpl(reg, vtx.Name, m_ErrorLogger);
      state.Entry = new OclActivity(vtx.Entry);
      state.TaggedValueImpl.SetValue(EcoTaggedValues.Representation.Tag,
                                     vtx.Representation);
      return state;
    }
  }
}
