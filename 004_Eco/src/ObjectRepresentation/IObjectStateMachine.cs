using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// The state machine of one object: the states it is in and the triggers it may take.
	/// </summary>
	public interface IObjectStateMachine
	{
		/// <summary>
		/// Whether the object is in the state.
		/// </summary>
		bool IsInState(IState state);

		/// <summary>
		/// The state of the object's state machine with the name, or null.
		/// </summary>
		IState StateByName(string name);

		/// <summary>
		/// The states the object is in that pass the filter.
		/// </summary>
		IStateCollection GetStates(StateFilter filter);

		/// <summary>
		/// The triggers of the transitions out of the states the object is in.
		/// </summary>
		ITriggerCollection GetTriggers();

		/// <summary>
		/// Whether taking the trigger with the parameters would make a transition; the guards
		/// read are subscribed to with the two subscribers.
		/// </summary>
		bool CanTrigger(ITrigger trigger, IElement[] parameters, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber);

		/// <summary>
		/// Tells the subscriber when the object's state changes.
		/// </summary>
		void SubscribeToState(ISubscriber subscriber);
	}
}
