using System;
using System.Collections.Generic;
using System.Windows.Threading;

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
		/// Subscribers added while sending are told from the next Send on. While this thread
		/// delays events, the send is queued instead.
		/// </summary>
		[ThreadStatic]
		private static int t_DelayCount;

		[ThreadStatic]
		private static List<KeyValuePair<Publisher, KeyValuePair<object, EventArgs>>> t_Delayed;

		/// <summary>
		/// Holds back the events sent on this thread until the matching StopDelayingEvents, so a
		/// change made in several steps is seen whole. Calls nest.
		/// </summary>
		public static void StartDelayingEvents()
		{
			t_DelayCount++;
		}

		/// <summary>
		/// Ends one StartDelayingEvents; when the outermost one ends, the events held back are
		/// sent in the order they were raised, each publisher and sender once per kind of event.
		/// </summary>
		public static void StopDelayingEvents()
		{
			StopDelayingEvents(null);
		}

		/// <summary>
		/// As StopDelayingEvents(), but when the outermost one ends on another thread than the
		/// dispatcher's, the events held back are sent on the dispatcher's thread, after what it is
		/// doing. A null dispatcher sends them at once.
		/// </summary>
		public static void StopDelayingEvents(Dispatcher dispatcher)
		{
			if (t_DelayCount == 0)
				throw new InvalidOperationException("StopDelayingEvents without StartDelayingEvents");
			t_DelayCount--;
			if (t_DelayCount > 0 || t_Delayed == null)
				return;
			// Events sent while the held ones are delivered go out at once.
			List<KeyValuePair<Publisher, KeyValuePair<object, EventArgs>>> delayed = t_Delayed;
			t_Delayed = null;
			Action deliver = delegate
			{
				foreach (KeyValuePair<Publisher, KeyValuePair<object, EventArgs>> entry in delayed)
					entry.Key.DoSend(entry.Value.Key, entry.Value.Value);
			};
			if (dispatcher == null || dispatcher.CheckAccess())
				deliver();
			else
				dispatcher.BeginInvoke(DispatcherPriority.Normal, deliver);
		}

		/// <summary>
		/// True while events on this thread are held back.
		/// </summary>
		public static bool IsDelayingEvents
		{
			get { return t_DelayCount > 0; }
		}

		public void Send(object sender, EventArgs e)
		{
			if (t_DelayCount > 0)
			{
				if (t_Delayed == null)
					t_Delayed = new List<KeyValuePair<Publisher, KeyValuePair<object, EventArgs>>>();
				foreach (KeyValuePair<Publisher, KeyValuePair<object, EventArgs>> entry in t_Delayed)
					if (entry.Key == this && object.Equals(entry.Value.Key, sender) && object.Equals(entry.Value.Value, e))
						return;
				t_Delayed.Add(new KeyValuePair<Publisher, KeyValuePair<object, EventArgs>>(this, new KeyValuePair<object, EventArgs>(sender, e)));
				return;
			}
			DoSend(sender, e);
		}

		private void DoSend(object sender, EventArgs e)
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
