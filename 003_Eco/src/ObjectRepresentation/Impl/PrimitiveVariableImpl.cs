/*
 * The writable primitive. It adds a lazily created Publisher, so subscribers and ValueChanged
 * handlers are told about each change that SetValue detects. The publisher is created on the first
 * subscription or handler. It is dropped again when a handler removal leaves it with no
 * subscribers.
 */
using System;
using Eco.UmlRt;
using Eco.Subscription;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary />
	sealed class PrimitiveVariableImpl : PrimitiveImpl, IVariable
	{
		/// <summary />
		public PrimitiveVariableImpl(IElementImplContext elementImplContext, IDataType umlType, object initialValue)
			: base(elementImplContext, umlType, initialValue) { }

		/// <summary />
		public PrimitiveVariableImpl(IElementImplContext elementImplContext, IDataType umlType)
			: base(elementImplContext, umlType, UnAssigned) { }

		IClassifier IVariable.StaticUmlType
		{
			get { return UmlType; }
		}

		/// <summary />
		public override bool ReadOnly
		{
			get { return false; }
		}

		#region ValueChanged

		private Publisher m_Publisher;

		private Publisher EnsuredPublisher
		{
			get
			{
				if (m_Publisher == null) m_Publisher = new Publisher();
				return m_Publisher;
			}
		}

		/// <summary />
		public override void SubscribeToValue(ISubscriber subscriber)
		{
			EnsuredPublisher.AddSubscription(subscriber);
		}

		event System.EventHandler IElement.ValueChanged
		{
			add { EnsuredPublisher.Event += value; }
			remove
			{
				EnsuredPublisher.Event -= value;
				// Releasing the publisher lets OnValueChanged skip sending until someone
				// subscribes again.
				if (m_Publisher.HasSubscribers == false)
					m_Publisher = null;
			}
		}

		/// <summary />
		protected override void OnValueChanged()
		{
			// With no publisher nobody is listening, so nothing is sent; this is also the case
			// while the base constructor assigns the initial value.
			if (m_Publisher != null)
				m_Publisher.Send(this, new ElementChangedEventArgs(this));
		}

		#endregion
	}
}
