using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// An object that lives in an EcoSpace.
	/// </summary>
	public interface IObjectInstance : IObject
	{
		/// <summary>
		/// The object's state machine; null when its class has none.
		/// </summary>
		IObjectStateMachine StateMachine { get; }

		/// <summary>
		/// True for the reference to no object (nil).
		/// </summary>
		bool IsNullInstance { get; }

		/// <summary>
		/// Calls a method of the object's class with the arguments, and returns what it returns.
		/// </summary>
		object Invoke(IMethod method, IElement[] arguments);

		/// <summary>
		/// Calls a query method of the object's class with the arguments, subscribing to what it
		/// reads with the two subscribers, and returns what it returns.
		/// </summary>
		object InvokeQuery(IMethod method, IElement[] arguments, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber);
	}
}
