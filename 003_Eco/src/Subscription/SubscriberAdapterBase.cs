using System;

namespace Eco.Subscription
{
	/// <summary>
	/// A subscriber that passes what it receives on to an actual subscriber. The actual subscriber is
	/// held weakly, so that a subscription does not keep it alive; the adapter dies with it, or when
	/// it is deactivated.
	/// </summary>
	public abstract class SubscriberAdapterBase : ISubscriber
	{
		private readonly WeakReference m_ActualSubscriber;
		private bool m_Active = true;

		protected SubscriberAdapterBase(object actualSubscriber)
		{
			if (actualSubscriber == null) throw new ArgumentNullException("actualSubscriber");
			m_ActualSubscriber = new WeakReference(actualSubscriber);
		}

		/// <summary>
		/// Handles an event on behalf of the actual subscriber.
		/// </summary>
		protected abstract void DoReceive(object sender, EventArgs e, object actualSubscriber);

		/// <summary>
		/// Ends the subscription: the adapter passes nothing on from now on.
		/// </summary>
		public void Deactivate()
		{
			m_Active = false;
		}

		public bool Receive(object sender, EventArgs e)
		{
			object actualSubscriber = m_Active ? m_ActualSubscriber.Target : null;
			if (actualSubscriber == null)
				return false;
			DoReceive(sender, e, actualSubscriber);
			return true;
		}

		public bool IsAlive()
		{
			return m_Active && m_ActualSubscriber.IsAlive;
		}

		public void CancelSubscriptions()
		{
			Deactivate();
		}
	}
}
