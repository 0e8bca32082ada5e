using System;
using System.Collections;
using System.Text;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using Eco.Services;
using Eco.Handles;
using Eco.Subscription;
using Eco.Interfaces;

namespace Eco.FrameworkImpl.Frontside
{
  /// <summary>
  /// Used to access the state and state machine related definitions and operations on a object. 
  /// </summary>
  /// <remarks>
  /// Contains all statemachine related functionality. Get an instance of ObjectStateMachine from
  /// <see cref="Eco.ObjectRepresentation.IObject.GetObjectStateMachine" />.<br></br>
  /// <br>
  /// </br>
  /// </remarks>
  public class ObjectStateMachine : IObjectStateMachine
  {
    /// <summary>
    /// Service lookups happen once here, so a stateful object that is later moved to a different
    /// service provider keeps using the services it was built with.
    /// </summary>
    private readonly IOclService m_OclService = null;
    private readonly IActionLanguageService m_ActionService = null;
    private readonly IVariableFactoryService m_VariableFactoryService = null;
    private readonly IStateMachine m_StateMachine = null;
    /// <summary>
    /// The boxed true is kept as an object so a guard result can be compared with Equals; a null or
    /// non-boolean guard result counts as false rather than throwing.
    /// </summary>
    private static object s_TrueBoolean = true;

    private readonly IStateMachineAccess m_StateMachineAccess=null;

    /// <summary>
    /// Returns true if a transition will happen when a certain trigger is triggered
    /// with the given arguments.
    /// </summary>
    public bool CanTrigger(ITrigger trigger, object[] parameters)
    {
      // Untyped overload: nulls become the shared null reference and other values become untyped
      // constants, so their types are only checked later against the method's parameters.
      return CanTrigger(trigger, MakeElementArray(parameters));
    }
		
    /// <summary>
    /// constructs a <see cref="IObjectStateMachine" /> object from a <see cref="IStateMachineAccess" />.
    /// </summary>
    public ObjectStateMachine(IStateMachineAccess stateMachineAccess)
    {
      m_StateMachineAccess = stateMachineAccess;
      IObjectInstance owner = stateMachineAccess.GetOwner();
      m_OclService = owner.ServiceProvider.GetEcoService<IOclService>();
      m_ActionService = owner.ServiceProvider.GetEcoService<IActionLanguageService>();
      m_VariableFactoryService = owner.ServiceProvider.GetEcoService<IVariableFactoryService>();
      // The state machine is read from the owner's class once; a class without one cannot have an
      // ObjectStateMachine at all.
      m_StateMachine = owner.UmlClass.StateMachine;
      if (m_StateMachine==null)
        throw new InvalidOperationException(string.Format("Class {0} does not have an associated statemachine", owner.UmlClass.Name));

    }

		/// <summary>
		/// Gets the owner object
		/// </summary>
		public IObjectInstance Owner
		{
			get
			{
				return m_StateMachineAccess.GetOwner();
			}
		}

    /// <summary>
    /// Returns true if the class is in the state <code>state</code>.
    /// </summary>
    public bool IsInState(IState state)
    {
      // A state with exactly one region is current whenever any of that region's states is
      // current, so its own attribute representation is not consulted.
      if (state.Regions.Count == 1)
        return IsInRegion(state.Regions[0]);
      // Otherwise the state is current only when every representation part matches the owner's
      // attribute value; a null value never matches, and a state with no parts is always reported
      // as current.
      foreach (IStateRepresentationPart part in state.Representation)
      {
        object value = ((IElement)((IFeatured)m_StateMachineAccess.GetOwner()).Properties[part.Attribute]).AsObject;
        if (value == null || !value.Equals(part.Value))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Returns a collection of all triggers that can be triggered in the current states of the
    /// object. This includes triggers not defined by the containing class, but defined by the root
    /// class of the class in that regions containing the state the object is in.
    /// </summary>
		/// <remarks>
		/// Because of the possibility to have guarded transitions, not all triggers returned by this method
		/// can necessarily trigger a state-change.
		/// </remarks>
		/// <seealso cref="ObjectStateMachine.CanTrigger(ITrigger,ObjectRepresentation.IElement[])"/>
    public ITriggerCollection GetTriggers()
    {
      // The All flag widens the search from each region's direct states to all states nested in
      // it, so composite parents and their active substates are both listed.
      return GetTriggers(GetStates(StateFilter.Simple | StateFilter.Orthogonal | StateFilter.Composite | StateFilter.All));
    }

    /// <summary>
    /// Triggers the trigger <code>trigger</code> with <code>parameters</code>. 
    /// </summary>
    /// <remarks>
    /// Note that this also checks guards etc, so
    /// the following effects may not happen.
    /// <br></br>
    /// <br></br>
    /// Actions defined as effects are executed, states are left and the relevant states
    /// are entered. This may cause triggers to fire recursively.<br></br>
    /// <br></br>
    /// If this trigger is not enabled in any of the current states, an
    /// exception is thrown.
    /// </remarks>
    /// <returns>If the trigger is a method on the object, the return value of that
    /// method is returned. Otherwise <code>null</code> is returned.
    /// </returns>
    public object Trigger(ITrigger trigger, object[] parameters)
    {
      IElement[] var;
      // Method triggers get constants typed from the method's own parameter list, so missing
      // trailing arguments become typed nulls and extra arguments are dropped.
      if (trigger is IMethodTrigger)
        var=MakeElementArray(parameters, (trigger as IMethodTrigger).Method);
      else
        var=MakeElementArray(parameters);
      IElement result=Trigger(trigger, var);
      if (result!=null)
        return result.AsObject;
      else
        return null;
    }

    /// <summary>
    /// Returns a collection of all triggers that can be triggered in the current states of a
    /// region. This includes triggers not defined by the containing class, but defined by the root
    /// class of the class in that regions containing the state the object is in.
    /// </summary>
    public ITriggerCollection GetTriggers(IRegion region)
    {
      return GetTriggers(GetStates(region, StateFilter.Simple | StateFilter.Orthogonal | StateFilter.Composite | StateFilter.All));
    }

    /// <summary>
    /// Finds the current states of a region
    /// </summary>
    /// <remarks>
    /// This method adds states satisfying the filter to list.
    /// </remarks>
    private void AddStates(StateCollection list, IRegion region, StateFilter filter)
    {
      IStateCollection Collection;
			// With the All flag every nested state of the region is tested; without it only the
			// region's direct children are tested.
			if ((filter & StateFilter.All) == StateFilter.All)
				Collection = region.AllStates;
			else
				Collection = region.States;
			foreach (IState State in Collection)
      {
        if (FilterState(State,filter) && IsInState(State))
          list.Add(State);
      }
    }

    /// <summary>
    /// Returns true if the class is in any of the states defined in region rg.
    /// </summary>
    public bool IsInRegion(IRegion region)
    {
      foreach (IState State in region.States)
      {
        if (IsInState(State))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Checks the subscribed triggers.<br></br>
    /// <br></br>
    /// Returns true if a transition will happen when a certain trigger is triggered.
    /// This can be used for such things as enabling and disabling operations on user interfaces.
    /// </summary>
    ///<param name="trigger"> If the statemachine contains the trigger <code>trigger</code>,
    /// its transitions are checked. </param>
    ///<param name="parameters"> Passed to guard (OCL) statements on outgoing triggers </param>
    ///<param name="reevaluateSubscriber">The subscriber used to subscribe to guard evaluations for retriggering
    /// the subscriber </param>
    ///<param name="resubscribeSubscriber">The subscriber used to subscribe to guard evaluations for resubscribing
    /// to a new set of guard classes and attributes </param>
    private bool CanTrigger(ITrigger trigger, IElement[] parameters, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber, ICollection States)
    {
      // The variable list is built once before the loop; a wrong parameter count or type throws
      // here even when no state has an outgoing transition.
      IExternalVariableList vars = MakeVariableList(trigger, parameters);
      foreach (IState State in States)
      {
        foreach (ITransition Transition in State.Outgoing)
        {
          if (IsSameTrigger(Transition.Trigger, trigger) && CheckGuard(Transition, vars, reevaluateSubscriber, resubscribeSubscriber))
            return true;
        }
      }
      return false;
    }
		
    private bool IsSameTrigger(ITrigger t1, ITrigger t2)
    {
      // Reference equality covers named triggers and the null trigger of untriggered transitions;
      // method triggers from different model objects match when their method Ids agree.
      if (t1==t2)
        return true;
      if ((t1 is IMethodTrigger) && (t2 is IMethodTrigger))
      {
        if ((t1 as IMethodTrigger).Method.Id==(t2 as IMethodTrigger).Method.Id)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Checks the guard conditions of a transition given variables
    /// </summary>
    private bool CheckGuard(ITransition transition, IExternalVariableList variables, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
    {
      // No guard
      if (string.IsNullOrEmpty(transition.Guard.Body))
        return true;

      // guard eval to true
      return s_TrueBoolean.Equals(m_OclService.EvaluateAndSubscribe(m_StateMachineAccess.GetOwner(), variables, transition.Guard.Body,
        reevaluateSubscriber, resubscribeSubscriber).AsObject);
    }

    /// <summary>
    /// Performs a transition on the object
    /// </summary>
    /// <returns>
    /// If the trigger is a method on the object, the return value of that
    /// method is returned. Otherwise <code>null</code> is returned.
    /// </returns>
    private IElement PerformTransition(ITransition transition, IExternalVariableList variables)
    {
      IState newState = (IState)transition.Target;
			IState currState = transition.Source as IState;
      // By default the target state itself is entered and only the target's region is exited up
      // to.
      IRegionContainer enterContainer = newState;
			IRegion exitRegion = newState.Container;
			// When the source and target lie in different regions, the source-region state that
			// contains the target becomes the entry point and exiting stops at the source region.
			// For example, going from A into B.C, where B sits beside A, exits A and then enters B
			// with C as its start state.
			if (transition.Source.Container!=transition.Target.Container)
			{
				foreach (IState state in transition.Source.Container.States)
				{
					if (state.Contains(newState))
					{
						enterContainer = state;
						exitRegion = transition.Source.Container;
						break;
					}
				}
			}

			// The source may be a pseudo-vertex such as an initial state, which has no exit
			// actions, so exiting is skipped for it.
			if (currState!=null)
				ExitState(currState, currState, exitRegion);

			IElement Result=null;
      // The effect runs after the exit actions and before the entry actions; its value becomes the
      // trigger result.
      if (transition.Effect.Body != "")
        Result = m_ActionService.Evaluate(m_StateMachineAccess.GetOwner(), transition.Effect.Body, variables);

      EnterContainer(enterContainer, newState);
      return Result;
    }

    /// <summary>
    /// checks to see if a particular state fits a filter
    /// </summary>
		/// <param name="state">The state to filter</param>
		/// <param name="filter">The state filter</param>
		public static bool FilterState(IState state, StateFilter filter)
    {
      // Simple is tested first and orthogonal second, so a state matches only the one flag for its
      // kind and anything that is neither falls under Composite.
      if (state.IsSimple)
        return (filter & StateFilter.Simple) == StateFilter.Simple;
      if (state.IsOrthogonal)
        return (filter & StateFilter.Orthogonal) == StateFilter.Orthogonal;
      return (filter & StateFilter.Composite) == StateFilter.Composite;
    }

    /// <summary>
    /// Retrieves the total set of triggers for all the current states
    /// </summary>
    /// <param name="states">The states</param>
    private ITriggerCollection GetTriggers(IStateCollection states)
    {
      TriggerCollection result=new TriggerCollection();
			
			foreach (ITransition Transition in GetTransitions(states))
			{
				// Untriggered transitions have a null trigger and are left out; a trigger shared
				// by several transitions is listed once.
				if (Transition.Trigger != null && !result.Contains(Transition.Trigger))
					result.Add(Transition.Trigger);
			}
      return result;
    }

    /// <summary>
    /// Retrieves the total set of transitions for all the current states
    /// </summary>
    /// <param name="states">The states</param>
    private ITransitionCollection GetTransitions(IStateCollection states)
    {
      TransitionCollection transList=new TransitionCollection();
			
			foreach (IState State in states)
			{
				foreach (ITransition transition in State.Outgoing)
				{
					transList.Add(transition);
        }
      }
      return transList;
    }

    /// <summary>
    /// Retrieves the total set of transitions for the current states in a given regions
    /// </summary>
    /// <param name="region">The region</param>
    public ITransitionCollection GetTransitions(IRegion region)
    {
      return GetTransitions(GetStates(region, StateFilter.Simple | StateFilter.Orthogonal | StateFilter.Composite | StateFilter.All));
    }

		/// <summary>
		/// Retrieves the total set of transitions for the current states in all regions.
		/// </summary>
		public ITransitionCollection GetTransitions()
		{
			return GetTransitions(GetStates(StateFilter.Simple | StateFilter.Orthogonal | StateFilter.Composite | StateFilter.All));
		}

		/// <summary>
		/// Parses and initializes the variables for evaluations and triggers
		/// </summary>
		/// <param name="trigger"></param>
		/// <param name="parameters"></param>
		private IExternalVariableList MakeVariableList(ITrigger trigger, IElement[] parameters)
		{
			IModifiableVariableList vars = m_VariableFactoryService.CreateVariableList();
			if (trigger is IMethodTrigger)
			{
				IMethod met=((IMethodTrigger)trigger).Method;
				// Method triggers need exactly one element per method parameter; other triggers
				// take no variables, so their parameters are ignored.
				if (met.Parameters.Count != parameters.Length)
					throw new InvalidOperationException(InterfacesStringRes.sWrongParamCount(met.Name,parameters.Length,met.Parameters.Count));

				for (int i=0;i<met.Parameters.Count;i++)
				{
					IParameter par=met.Parameters[i];
					IElement element=parameters[i];
					if (element==null)
						element = m_VariableFactoryService.CreateConstant(par.Type, null);
					// A null object-reference element is accepted for any parameter; any other
					// element must hold an instance of the parameter's .NET type, otherwise an
					// exception names the parameter index and both type names.
					if (!(element.AsObject==null && element.UmlType.ClassifierType == ClassifierType.ObjectReference) && !par.Type.ObjectType.IsInstanceOfType(element.AsObject))
						throw new InvalidOperationException(InterfacesStringRes.sInvalidParamType(met.Name,i,par.Name,par.Type.Name,element.UmlType.Name));
					vars.Add(par.Name, element);
				}
			}
			return vars;
		}

    /// <summary>
    /// Returns the current states of a certain region
    /// </summary>
    ///<param name="region">Region to examine </param>
    ///<param name="filter"> Which states to return </param>
    public IStateCollection GetStates(IRegion region, StateFilter filter)
    {
      StateCollection list = new StateCollection();
      AddStates(list, region, filter);
      return list;
    }

    /// <summary>
    /// Returns the current states in all regions in the class of the object
    /// </summary>
    public IStateCollection GetStates(StateFilter filter)
    {
      StateCollection list = new StateCollection();
      // This reads the class's state machine again instead of using the cached field; both come
      // from the owner's class.
      foreach (IRegion region in m_StateMachineAccess.GetOwner().UmlClass.StateMachine.Regions)
      {
        AddStates(list, region, filter);
      }
      return list;
    }

    /// <summary>
    /// Returns an IUmlState by a partial name
    /// </summary>
    public IState StateByName(string name)
    {
      // The vertex lookup can return a non-state vertex, and that is reported the same way as an
      // unknown name.
      IState State = m_StateMachine.GetVertexByPartialName(name) as IState;
      if (State == null)
        throw new ArgumentException(InterfacesStringRes.sUnknownStateName(name), "Name");
      return State;
    }

    /// <summary>
    /// Returns an IUmlRegion by a partial name
    /// </summary>
    public IRegion RegionByName(string name)
    {
      IRegion Result = m_StateMachine.GetRegionByPartialName(name);
      if (Result == null)
        throw new ArgumentException(InterfacesStringRes.sUnknownRegionName(name), "Name");
      return Result;
    }
		    
    /// <summary>
    /// Triggers the trigger <code>triggerName</code> with <code>parameters</code>. 
    /// </summary>
    /// <remarks>
    /// Note that this also checks guards etc, so
    /// the following effects may not happen.
    /// Actions defined as effects are executed, states are left and the relevant states
    /// are entered. This may cause triggers to fire recursively.<br></br>
    /// <br></br>
    /// If this trigger is not enabled in any of the current states, an
    /// exception is thrown.
    /// </remarks>
    /// <returns>If the trigger is a method on the object, the result of that
    /// method is returned. Otherwise <code>null</code> is returned.
    /// </returns>
    public object Trigger(string triggerName, object[] parameters)
    {
      return Trigger(TriggerByName(triggerName), parameters);
    }

    /// <summary>
    /// Returns an IUmlTrigger by a partial name
    /// </summary>
    public ITrigger TriggerByName(string name)
    {
			ITrigger Result = m_StateMachine.GetTriggerByName(name);
      if (Result == null)
        throw new ArgumentException(InterfacesStringRes.sUnknownTriggerName(name), "name");
      return Result;
    }

    /// <summary>
    /// Returns true if a transition will happen when a certain trigger is triggered
    /// with the given arguments.
    /// </summary>
    ///<remarks>
    /// This can be used for such things as enabling and disabling operations on user interfaces.
    /// </remarks>
    ///<param name="triggerName"> If the statemachine contains the trigger <code>triggerName</code>,
    /// its transitions are checked. </param>
    ///<param name="parameters"> Passed to guards (OCL) statements on outgoing triggers </param>
    public bool CanTrigger(string triggerName, object[] parameters)
    {
      return CanTrigger(TriggerByName(triggerName), parameters);
    }

    /// <summary>
    /// Returns the current states of a certain region, specified by name <code>regionName</code>.
    /// </summary>
    ///<returns> A collection of states matching the filter, empty if nothing matched</returns>
    public IStateCollection GetStates(string regionName, StateFilter Filter)
    {
      return GetStates(RegionByName(regionName), Filter);
    }

    /// <summary>
    /// Get triggers available for a specific region.
    /// </summary>
    ///<param name="regionName">Name of the region to collect triggers for </param>
    ///<returns> The available triggers for the region, or if
    /// no triggers are available, an empty list.</returns>
    public ITriggerCollection GetTriggers(string regionName)
    {
      return GetTriggers(RegionByName(regionName));
    }
		    
    /// <summary>
    /// Returns true if the class is in the state <code>stateName</code>.
    /// </summary>
    public bool IsInState(string stateName)
    {
      return IsInState(StateByName(stateName));
    }

    /// <summary>
    /// Returns true if the class is in the state <code>stateName</code>.
    /// </summary>
    public bool IsInState(IStateName stateName)
    {
      return IsInState(stateName.Name);
    }

    /// <summary>
    /// Returns true if the class is in any of the states defined in region <code>regionName</code>.
    /// </summary>
    public bool IsInRegion(string regionName)
    {
      return IsInRegion(RegionByName(regionName));
    }
    
    /// <summary>
    /// Retrieves the total set of transitions for the current states in a region <code>regionalName</code>.
    /// </summary>
    public ITransitionCollection GetTransitions(string regionName)
    {
      return GetTransitions(RegionByName(regionName));
    }
		    
		/// <summary>
		/// Performs an initial transition to the initial state of each region, recursively.
		/// Also executes entry actions on each state instered. This method should
		/// not be used directly - it is automatically called when creating a new object.
		/// </summary>
		public void InitializeObject()
		{
      // A null start state makes every region of the machine enter through its initial state, with
      // entry actions running on the way down.
      EnterContainer(m_StateMachine, null);
		}

    /// <summary>
    /// The usual state machine
    /// </summary>
    public IStateMachine StateMachine
    {
      get { return m_StateMachine; }
    }
    
    /// <summary>
    /// Subscribes a subscriber to all state attributes in this state machine, and its super machines
    /// </summary>
    /// <param name="subscriber">The <see cref="ISubscriber"/> to subscribe</param>
    public void SubscribeToState(ISubscriber subscriber)
    {
      // Covers all state attributes, inherited ones included, so a subscriber is told about any
      // change of the object's state.
      foreach (IAttribute attribute in m_StateMachine.AllStateAttributes)
        ((IFeatured)m_StateMachineAccess.GetOwner()).Properties[attribute].SubscribeToValue(subscriber);
    }

    /// <summary>
    /// Creates <see cref="IElement"/> from array of constant objects
    /// </summary>
    /// <param name="parameters">Object array</param>
    /// <returns>Element array</returns>
    private IElement[] MakeElementArray(object[] parameters)
    {
      IElement[] result = new IElement[parameters.Length];
      for (int i = 0; i < parameters.Length; i++)
      {
        if (parameters[i] == null)
          result[i] = m_VariableFactoryService.NullReference;
        else
          result[i] = m_VariableFactoryService.CreateConstant(parameters[i]);
      }
      return result;
    }
		    
		/// <summary>
		/// Creates <see cref="IElement"/> from array of constant objects based on method parameter types
		/// </summary>
		/// <param name="parameters">Constant values that goes into the variables</param>
		/// <param name="method">Method to look the parameters up in</param>
		private IElement[] MakeElementArray(object[] parameters, IMethod method)
		{
			IElement[] result = new IElement[method.Parameters.Count];
			for (int i = 0; i < method.Parameters.Count; i++)
			{
				object Element=null;
				if (parameters.Length>i)
					Element = parameters[i];
				result[i] = m_VariableFactoryService.CreateConstant(method.Parameters[i].Type, Element);
			}
			return result;
		}

    /// <summary>
		/// Triggers the trigger <code>trigger</code> with <code>parameters</code>. 
		/// </summary>
		///<remarks>
		/// Note that this also checks guards etc, so
		/// the following effects may not happen.<br></br>
		/// <br></br>
		/// Actions defined as effects are executed, states are left and the relevant states
		/// are entered. This may cause triggers to fire recursively.<br></br>
		/// <br></br>
		/// If this trigger is not enabled in any of the current states, an
		/// exception is thrown.
		/// </remarks>
		///<exception cref = "NoTransitionException" >
		/// Thrown when no transition was performed</exception>
		/// <returns>If the trigger is a method on the object, the return value of that
		/// method is returned. Otherwise <code>null</code> is returned.
		/// </returns>
		public IElement Trigger(ITrigger trigger, IElement[] parameters)
		{
      // The whole trigger, including every nested transition, effect and entry or exit action,
      // runs in one undo transaction that is rolled back on any exception, NoTransitionException
      // included.
      m_StateMachineAccess.UndoService.StartTransaction();
      try
      {
        IElement Result = null;
        bool Done = false;

        // Every current state is offered the trigger, so orthogonal regions can each take a
        // transition. The variable list is rebuilt for each state, and the returned result comes
        // from the last state visited that took a transition.
        foreach (object it in GetStates(StateFilter.Simple|StateFilter.Composite|StateFilter.Orthogonal|StateFilter.All))
        {
          IState State = (IState)it;
          TriggerResult triggerResult = InternalTrigger(State, trigger, MakeVariableList(trigger, parameters), false);
          if (triggerResult.Transition != null)
          {
            Done = true;
            Result = triggerResult.EffectResult;
          }
        }
        // The exception lists the names of all current states, separated by commas, to show where
        // the trigger was refused.
        if (!Done)
        {
          StringBuilder statesString = new StringBuilder();
          foreach (object it in this.GetStates(StateFilter.Simple|StateFilter.Composite|StateFilter.Orthogonal|StateFilter.All))
          {
            if (statesString.Length != 0)
              statesString.Append(", ");
            statesString.Append(((IState)it).Name);
          }
          throw new NoTransitionException(InterfacesStringRes.sNoTransition(trigger.Name,
            statesString.ToString(),Owner.UmlClass.Name));
        }

        m_StateMachineAccess.UndoService.CommitTransaction();
        return Result;
      }
      catch (Exception)
      {
        m_StateMachineAccess.UndoService.RollbackTransaction();
        throw;
      }
    }

		/// <summary>
		/// Triggers the trigger <code>triggerName</code> with <code>parameters</code>. 
		/// </summary>
		///<remarks>
		/// Note that this also checks guards etc, so
		/// the following effects may not happen.<br></br>
		/// <br></br>
		/// Actions defined as effects are executed, states are left and the relevant states
		/// are entered. This may cause triggers to fire recursively.<br></br>
		/// <br></br>
		/// If this trigger is not enabled in any of the current states, an
		/// exception is thrown.
		/// </remarks>
		///<exception cref = "NoTransitionException" >
		/// Thrown when no transition was performed</exception>
		/// <returns>If the trigger is a method on the object, the result of that
		/// method is returned. Otherwise <code>null</code> is returned.
		/// </returns>
		public IElement Trigger(string triggerName, IElement[] parameters)
		{
			return Trigger(TriggerByName(triggerName), parameters);
		}

		/// <summary>
		/// Returns true if a transition will happen when a certain trigger is triggered.
		/// Use <see cref="CanTrigger(Eco.UmlRt.ITrigger,ObjectRepresentation.IElement[],ISubscriber,ISubscriber)" />
    /// with subscribers to subscribe to guard evaluations.
		/// </summary>
		public bool CanTrigger(ITrigger trigger, IElement[] parameters)
		{
			return CanTrigger(trigger, parameters, null, null);
		}

		/// <summary>
		/// Returns true if a transition will happen when a certain trigger is triggered.
		/// This can be used for such things as enabling and disabling operations on user interfaces.
		/// </summary>
		///<param name="triggerName"> If the statemachine contains the trigger <code>triggerName</code>,
		/// its transitions are checked. </param>
		///<param name="parameters"> Passed to guard (OCL) statements on outgoing triggers </param>
		public bool CanTrigger(string triggerName, IElement[] parameters)
		{
			return CanTrigger(TriggerByName(triggerName), parameters);
		}

		/// <summary>
		/// Checks if a transition will happen when a certain trigger is triggered.
    /// Use <see cref="CanTrigger(Eco.UmlRt.ITrigger,ObjectRepresentation.IElement[],ISubscriber,ISubscriber)" />
    /// with subscribers to subscribe to guard evaluations.
		/// </summary>
		///<param name="trigger"> If the statemachine contains the trigger <code>trigger</code>,
		/// its transitions are checked. </param>
		///<param name="parameters"> Passed to guard (OCL) statements on outgoing triggers </param>
		public bool CanTrigger(ITrigger trigger, IElement[] parameters, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
		{
			// Guards are checked against all current states, nested ones included.
			return CanTrigger(trigger, parameters, reevaluateSubscriber, resubscribeSubscriber, GetStates(StateFilter.Simple|StateFilter.Composite|StateFilter.Orthogonal|StateFilter.All));
		}

    private struct TriggerResult
    {
      public ITransition Transition;
      public IElement EffectResult;
    }
		/// <summary>
		/// Triggers explicitly a State with a certain Trigger. This is used
		/// when a transition has no explicit trigger.
		/// </summary>
		/// <param name="vertex">The state that triggered this state.
		/// This is used to set the trigger, to enable guards to work.</param>
		/// <param name="trigger">The trigger that triggered this state.
		/// This is used to enable guards to work.</param>
		/// <param name="variables">The wariables passed to guards</param>
		/// <param name="mandatory">
		/// true of a transition must be possible out of the state,
		/// This is used for initial states - "Every initial state
		/// must have outgoing triggers" rule
		/// </param>
		///<exception cref = "NoTransitionException">
		/// Thrown when an initial transition check
		/// yields no possible transitions
		///</exception>
    private TriggerResult InternalTrigger(IVertex vertex, ITrigger trigger, IExternalVariableList variables, bool mandatory)
    {
      // A null vertex, such as a region with no initial state, yields an empty result without any
      // transition.
      TriggerResult Result = new TriggerResult();
      if (vertex == null)
        return Result;

      string TriggerString = trigger != null ? trigger.Name : ""; // For readable error messages
      foreach (ITransition transition in vertex.Outgoing)
      {
        if (IsSameTrigger(transition.Trigger, trigger) && CheckGuard(transition, variables, null, null))
        {
          // Two enabled transitions from one vertex are an error; the message quotes both guard
          // bodies.
          if (Result.Transition != null)
            throw new AmbiguousTransitionException(
              InterfacesStringRes.sAmbiguousTransitionsForTrigger(vertex.FullStatemachineName, TriggerString, Result.Transition.Guard.Body, transition.Guard.Body));
          Result.Transition = transition;
        }
      }
      if (Result.Transition == null)
      {
        // Initial and completion transitions pass mandatory, so a missing one is an error and not
        // a silent no-op.
        if (mandatory)
          throw new NoTransitionException(InterfacesStringRes.sNoValidInitialTransition(vertex.FullStatemachineName, Owner.UmlClass.Name));
        return Result;
      }

      Result.EffectResult = PerformTransition(Result.Transition, variables);

      IState st = Result.Transition.Target as IState;
      if (st!=null)
      {
        // A simple target that has untriggered outgoing transitions fires them at once with no
        // variables; nothing fires if every guard fails.
        if (st.HasUntriggeredOutgoing && st.IsSimple)
          InternalTrigger(Result.Transition.Target, null, m_VariableFactoryService.EmptyVariableList, false);
			
        // Reaching a final state may complete the enclosing container, which then fires on or
        // deletes the owner.
        if (st.IsFinalState)
          FinalStateReached(st as IFinalState);
      }
      return Result;
    }

    private void FinalStateReached(IFinalState finalState)
    {
			IRegionContainer Owner = finalState.Container.Container;
      // Completion requires every region of the container to sit in exactly one final state.
      if (AllRegionsInFinalState(Owner))
      {
        // special handling for triggers in final state here, fire if
        // trigger exists
        IState state = Owner as IState;
        // A completed composite state that has outgoing transitions takes its untriggered one,
        // which must exist. If the completed container has no such transitions, including when it
        // is the top-level machine, the owner object is deleted.
        if (state!=null && state.Outgoing.Count > 0)
        {
          InternalTrigger(state, null, null, true);
        }
        else
        {
          m_StateMachineAccess.GetOwner().Delete();
        }
      }
    }

    /// <summary>
    /// Checks if all regions in a container is in a final state
    /// </summary>
    private bool AllRegionsInFinalState(IRegionContainer container)
    {
      foreach (IRegion region in container.Regions)
      {
        IStateCollection states = GetStates(region, StateFilter.Simple | StateFilter.Orthogonal | StateFilter.Composite);
        if (states.Count != 1 || !states[0].IsFinalState)
        {
          return false;
        }
      }
      return true;
    }
		
		/// <summary>
		/// Enters a state, performing entry actions, and
		/// fires initial states in all sub regions
		/// </summary>
		/// <param name="container">The state being entered</param>
    /// <param name="startState">If not <c>null</c>, this gets entered and the rest of the regions are entered to their initial states</param>
    private void EnterContainer(IRegionContainer container, IState startState)
    {
      if (container is IState)
      {
        IState s = container as IState;
        // The state attribute is stored only for the start state, the innermost target; enclosing
        // states entered on the way are only run for their entry actions.
        if (container == startState)
        {
          m_StateMachineAccess.SetState(s);
        }

        if (s.Entry.Body != "")
          m_ActionService.Execute(m_StateMachineAccess.GetOwner(), s.Entry.Body);
      }
		
      foreach (IRegion Region in container.Regions)
      {
        // Regions that do not hold the start state begin at their initial state. A region that
        // holds it only nested more deeply enters the state of the region that contains it.
        if (startState == null || !Region.AllStates.Contains(startState))
          InternalTrigger(Region.InitialState, null, m_VariableFactoryService.EmptyVariableList, true);
        else
        {
          if (Region.States.Contains(startState))
            EnterContainer(startState, startState);
          else
          {
            foreach (IState state in Region.States)
            {
              if (state.Contains(startState))
              {
                EnterContainer(state, startState);
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Exits all regions in the state <code>state</code>, too.
    /// </summary>
    /// <param name="stateToExit">The state that will be exited</param>
    /// <param name="source">The transition source state</param>
    /// <param name="targetRegion">target region</param>
    private void ExitState(IState source, IState stateToExit, IRegion targetRegion)
    {
      // Inner regions are exited first, each through its current state, so entry and exit actions
      // nest properly. The region holding the source is skipped because the source is exited there
      // directly.
      foreach (IRegion region in stateToExit.Regions)
      {
        if (!region.AllStates.Contains(source))
        {
          ExitState(source, GetState(region), region); // Only non-orthogonal have a 'current' state...
        }
      }
      string TheState = stateToExit.Exit.Body;
      if (TheState != "")
        m_ActionService.Execute(m_StateMachineAccess.GetOwner(), TheState);

      // Exiting climbs through enclosing states until the target region is reached, running each
      // exit action after that state's inner regions have been exited.
      if (stateToExit.Container != targetRegion && stateToExit.Container.Container is IState)
        ExitState(source, stateToExit.Container.Container as IState, targetRegion);
    }

    /// <summary>
    /// Determines the current state of a particular region in a state machine.
    /// </summary>
    public IState GetState(IRegion region)
    {
      StateCollection list = new StateCollection();
      AddStates(list, region, StateFilter.Composite | StateFilter.Simple | StateFilter.Orthogonal);
      // Null means no state in the region is current; if several match, the first one in the
      // region's state order is returned.
      if (list.Count == 0)
        return null;
      return list[0];
    }

  }
}
