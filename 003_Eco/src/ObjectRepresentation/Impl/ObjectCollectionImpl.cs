using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A list of objects, as an element collection whose elements are IObjects. A list made with
	/// events disabled tells no subscriber of its changes.
	/// </summary>
	public class ObjectCollectionImpl : ElementCollectionImpl, IObjectList
	{
		private readonly bool m_HasEventsDisabled;

		/// <summary />
		public ObjectCollectionImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, object initialValue)
			: base(elementImplContext, umlCollectionType, initialValue)
		{
		}

		/// <summary />
		public ObjectCollectionImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, object initialValue, bool hasEventsDisabled)
			: base(elementImplContext, umlCollectionType, initialValue)
		{
			m_HasEventsDisabled = hasEventsDisabled;
		}

		/// <summary />
		public override bool ReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// The object at index.
		/// </summary>
		public new IObjectInstance this[int index]
		{
			get { return ((IObject)base[index]).ObjectInstance; }
		}

		/// <summary />
		public void Add(IObject value)
		{
			base.Add(value);
		}

		/// <summary />
		protected override void OnValueChanged()
		{
			if (!m_HasEventsDisabled)
				base.OnValueChanged();
		}
	}
}
