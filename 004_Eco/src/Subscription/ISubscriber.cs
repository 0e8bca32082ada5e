using System;

namespace Eco.Subscription
{
	/// <summary>
	/// Receives the events of what it has subscribed to.
	/// </summary>
	public interface ISubscriber
	{
		/// <summary>
		/// Handles an event; returns false when the subscriber no longer takes events, so that the
		/// publisher drops it.
		/// </summary>
		bool Receive(object sender, EventArgs e);

		/// <summary>
		/// False once the subscriber has cancelled its subscriptions.
		/// </summary>
		bool IsAlive();

		/// <summary>
		/// Stops taking events from everything subscribed to.
		/// </summary>
		void CancelSubscriptions();
	}
}
