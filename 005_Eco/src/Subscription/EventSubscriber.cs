using System;

namespace Eco.Subscription
{
	/// <summary>
	/// Raises Receive for each event of what it has subscribed to through AsISubscriber.
	/// CancelAllSubscriptions drops every subscription made so far; AsISubscriber then gives a new
	/// subscriber for the next ones.
	/// </summary>
	public class EventSubscriber
	{
		private Forwarder m_Current;

		public event EventHandler Receive;

		public ISubscriber AsISubscriber
		{
			get
			{
				if (m_Current == null)
					m_Current = new Forwarder(this);
				return m_Current;
			}
		}

		public void CancelAllSubscriptions()
		{
			if (m_Current != null)
				m_Current.CancelSubscriptions();
			m_Current = null;
		}

		private sealed class Forwarder : ISubscriber
		{
			private EventSubscriber m_Owner;

			public Forwarder(EventSubscriber owner)
			{
				m_Owner = owner;
			}

			public bool Receive(object sender, EventArgs e)
			{
				EventSubscriber owner = m_Owner;
				if (owner == null)
					return false;
				if (owner.Receive != null)
					owner.Receive(sender, e);
				return m_Owner != null;
			}

			public bool IsAlive()
			{
				return m_Owner != null;
			}

			public void CancelSubscriptions()
			{
				m_Owner = null;
			}
		}
	}
}
