using System;

using Eco.Subscription;

namespace Eco.Support.Deriver
{
	/// <summary>
	/// Keeps a derived value current. A subclass computes the value in DoDeriveAndSubscribe and,
	/// while it does, subscribes ReevaluateSubscriber to what the value was computed from, and
	/// ResubscribeSubscriber to what decided which values were read (a navigation, say). When
	/// either is told of a change, the value is out of date: the subscriptions of that derivation
	/// are cancelled, DoNotifyOutOfDate is called once, and the next EnsureCurrent derives again
	/// with fresh subscribers.
	/// </summary>
	public abstract class AbstractDeriver
	{
		/// <summary>
		/// Where a deriver stands.
		/// </summary>
		protected enum DeriverState
		{
			/// <summary>
			/// Never derived, or its value was changed: it derives on the next EnsureCurrent.
			/// </summary>
			ValueOutOfDate,
			/// <summary>
			/// What it read has changed so that its subscriptions no longer cover what the value
			/// depends on: it derives and subscribes again on the next EnsureCurrent.
			/// </summary>
			SubscriptionOutOfDate,
			/// <summary>
			/// DoDeriveAndSubscribe is running.
			/// </summary>
			Deriving,
			/// <summary>
			/// The value is current and its subscriptions are in place.
			/// </summary>
			Current
		}

		private DeriverState m_State = DeriverState.ValueOutOfDate;
		private DeriverSubscriber m_ReevaluateSubscriber;
		private DeriverSubscriber m_ResubscribeSubscriber;

		/// <summary>
		/// Computes the value. With subscribe true, the subclass subscribes ReevaluateSubscriber
		/// and ResubscribeSubscriber to what it reads.
		/// </summary>
		protected abstract void DoDeriveAndSubscribe(bool subscribe);

		/// <summary>
		/// Called when a current value goes out of date, so that the owner can tell its own
		/// listeners. Nothing by default.
		/// </summary>
		protected virtual void DoNotifyOutOfDate()
		{
		}

		/// <summary>
		/// Called when EnsureCurrent is reached again while the value is being derived, that is
		/// when the derivation reads its own value. The deriver is left out of date, so that a
		/// later EnsureCurrent starts afresh; a subclass that cannot give a value throws after
		/// calling this.
		/// </summary>
		protected virtual void HandleRecursiveDerive()
		{
			CancelSubscriptions();
			m_State = DeriverState.ValueOutOfDate;
		}

		/// <summary>
		/// Where the deriver stands.
		/// </summary>
		protected DeriverState State
		{
			get { return m_State; }
		}

		/// <summary>
		/// True when the value is current.
		/// </summary>
		public bool IsCurrent
		{
			get { return m_State == DeriverState.Current; }
		}

		/// <summary>
		/// The subscriber to give to what the value is computed from; a change sent to it puts
		/// the value out of date. Each derivation has its own, cancelled when the value goes out
		/// of date.
		/// </summary>
		public ISubscriber ReevaluateSubscriber
		{
			get
			{
				if (m_ReevaluateSubscriber == null)
					m_ReevaluateSubscriber = new DeriverSubscriber(this, false);
				return m_ReevaluateSubscriber;
			}
		}

		/// <summary>
		/// The subscriber to give to what decided which values the derivation read; a change sent
		/// to it puts the subscriptions out of date, and with them the value.
		/// </summary>
		public ISubscriber ResubscribeSubscriber
		{
			get
			{
				if (m_ResubscribeSubscriber == null)
					m_ResubscribeSubscriber = new DeriverSubscriber(this, true);
				return m_ResubscribeSubscriber;
			}
		}

		/// <summary>
		/// Derives and subscribes unless the value is current. A derivation that throws leaves the
		/// deriver out of date with no subscriptions, and the exception goes to the caller.
		/// </summary>
		public void EnsureCurrent()
		{
			switch (m_State)
			{
				case DeriverState.Current:
					return;
				case DeriverState.Deriving:
					HandleRecursiveDerive();
					return;
			}
			// The subscriptions of the last derivation are dropped before deriving again, so a
			// change to something no longer read does not put the new value out of date.
			CancelSubscriptions();
			m_State = DeriverState.Deriving;
			try
			{
				DoDeriveAndSubscribe(true);
			}
			catch
			{
				CancelSubscriptions();
				m_State = DeriverState.ValueOutOfDate;
				throw;
			}
			// HandleRecursiveDerive may have reset the state during the derivation; the value is
			// then not trusted.
			if (m_State == DeriverState.Deriving)
				m_State = DeriverState.Current;
		}

		/// <summary>
		/// Puts the value out of date, as a change sent to ReevaluateSubscriber does.
		/// </summary>
		public void MarkOutOfDate()
		{
			OutOfDate(DeriverState.ValueOutOfDate);
		}

		/// <summary>
		/// Puts the subscriptions, and so the value, out of date, as a change sent to
		/// ResubscribeSubscriber does; used when the owner knows that what the value is derived
		/// from has changed (a new root, say).
		/// </summary>
		public void MarkSubscriptionOutOfDate()
		{
			OutOfDate(DeriverState.SubscriptionOutOfDate);
		}

		/// <summary>
		/// Cancels the subscriptions of the last derivation. The value stays as it is until it is
		/// put out of date.
		/// </summary>
		protected void CancelSubscriptions()
		{
			if (m_ReevaluateSubscriber != null)
			{
				m_ReevaluateSubscriber.CancelSubscriptions();
				m_ReevaluateSubscriber = null;
			}
			if (m_ResubscribeSubscriber != null)
			{
				m_ResubscribeSubscriber.CancelSubscriptions();
				m_ResubscribeSubscriber = null;
			}
		}

		/// <summary>
		/// Changes told while deriving come from the subscriptions being made, and are not news.
		/// Otherwise a current value goes out of date and the owner is told once; a value already
		/// out of date only takes the stronger state.
		/// </summary>
		private void OutOfDate(DeriverState newState)
		{
			if (m_State == DeriverState.Deriving)
				return;
			bool wasCurrent = m_State == DeriverState.Current;
			CancelSubscriptions();
			if (wasCurrent || newState == DeriverState.SubscriptionOutOfDate)
				m_State = newState;
			if (wasCurrent)
				DoNotifyOutOfDate();
		}

		private void Received(DeriverSubscriber subscriber)
		{
			// A subscriber of an earlier derivation that is still held somewhere has no say.
			if (subscriber != m_ReevaluateSubscriber && subscriber != m_ResubscribeSubscriber)
				return;
			OutOfDate(subscriber.Resubscribe ? DeriverState.SubscriptionOutOfDate : DeriverState.ValueOutOfDate);
		}

		/// <summary>
		/// The subscriber of one derivation: alive until the deriver cancels it.
		/// </summary>
		private sealed class DeriverSubscriber : ISubscriber
		{
			private AbstractDeriver m_Deriver;
			private readonly bool m_Resubscribe;

			public DeriverSubscriber(AbstractDeriver deriver, bool resubscribe)
			{
				m_Deriver = deriver;
				m_Resubscribe = resubscribe;
			}

			public bool Resubscribe
			{
				get { return m_Resubscribe; }
			}

			public bool Receive(object sender, EventArgs e)
			{
				AbstractDeriver deriver = m_Deriver;
				if (deriver == null)
					return false;
				deriver.Received(this);
				return m_Deriver != null;
			}

			public bool IsAlive()
			{
				return m_Deriver != null;
			}

			public void CancelSubscriptions()
			{
				m_Deriver = null;
			}
		}
	}
}
