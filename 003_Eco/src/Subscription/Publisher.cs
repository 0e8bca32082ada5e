using System;
using System.Collections.Generic;

namespace Eco.Subscription
{
	/// <summary>
	/// Sends the changes of one source to its subscribers and to the handlers of its event. A
	/// subscriber stays until it is no longer alive or refuses an event.
	/// </summary>
	public sealed class Publisher
	{
		private List<ISubscriber> m_Subscribers;
		private EventHandler m_Event;

		/// <summary>
		/// Adds the subscriber; a subscriber that is already there is not added twice.
		/// </summary>
		public void AddSubscription(ISubscriber subscriber)
		{
			if (subscriber == null) throw new ArgumentNullException("subscriber");
			if (m_Subscribers == null)
				m_Subscribers = new List<ISubscriber>();
			if (!m_Subscribers.Contains(subscriber))
				m_Subscribers.Add(subscriber);
		}

		/// <summary>
		/// Raised on each Send, after the subscribers.
		/// </summary>
		public event EventHandler Event
		{
			add { m_Event += value; }
			remove { m_Event -= value; }
		}

		/// <summary>
		/// True while a live subscriber or an event handler is there.
		/// </summary>
		public bool HasSubscribers
		{
			get
			{
				if (m_Event != null)
					return true;
				if (m_Subscribers != null)
				{
					foreach (ISubscriber subscriber in m_Subscribers)
						if (subscriber.IsAlive())
							return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Tells every subscriber, dropping those that are dead or refuse, then raises Event.
		/// Subscribers added while sending are told from the next Send on.
		/// </summary>
		public void Send(object sender, EventArgs e)
		{
			if (m_Subscribers != null && m_Subscribers.Count > 0)
			{
				ISubscriber[] subscribers = m_Subscribers.ToArray();
				foreach (ISubscriber subscriber in subscribers)
				{
					if (!subscriber.IsAlive() || !subscriber.Receive(sender, e))
						m_Subscribers.Remove(subscriber);
				}
			}
			EventHandler handler = m_Event;
			if (handler != null)
				handler(sender, e);
		}
	}
}
