using System.Collections.Generic;
using Eco.ObjectImplementation;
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
		public void Add(IEcoObject value)
		{
			IElement element = value as IElement;
			base.Add(element != null ? element : value.AsIObject());
		}

		/// <summary>
		/// The copy is a list of objects too, with the same elements.
		/// </summary>
		public override IElement CloneValue(bool readOnly)
		{
			ObjectCollectionImpl clone = new ObjectCollectionImpl(ElementImplContext, UmlCollectionType, null, m_HasEventsDisabled);
			for (int i = 0; i < Count; i++)
				clone.InternalAdd(base[i], false);
			return clone;
		}

		IEnumerator<IObjectInstance> IEnumerable<IObjectInstance>.GetEnumerator()
		{
			DropDeletedObjects();
			for (int i = 0; i < Count; i++)
				yield return this[i];
		}

		private bool m_RemoveDeletedObjects = true;

		/// <summary>
		/// The class of the list's objects; null for a list that takes objects of any class.
		/// </summary>
		public IClass UmlClass
		{
			get { return ElementType as IClass; }
		}

		/// <summary>
		/// True when a new object may be made in the list.
		/// </summary>
		public virtual bool SupportsAddNew
		{
			get { return !ReadOnly && UmlClass != null && !UmlClass.IsAbstract; }
		}

		/// <summary>
		/// True when an object may be taken out of the list by its index.
		/// </summary>
		public virtual bool SupportsRemoveAt
		{
			get { return !ReadOnly; }
		}

		/// <summary>
		/// True when the list drops its deleted objects before it is read through IObjectList.
		/// </summary>
		public virtual bool RemoveDeletedObjects
		{
			get { return m_RemoveDeletedObjects; }
			set { m_RemoveDeletedObjects = value; }
		}

		/// <summary>
		/// Takes the deleted objects out of the list, without telling subscribers.
		/// </summary>
		private void DropDeletedObjects()
		{
			if (!RemoveDeletedObjects)
				return;
			for (int i = Count; i-- > 0; )
			{
				IObject obj = base[i] as IObject;
				if (obj != null && obj.ObjectInstance != null && !obj.ObjectInstance.IsNullInstance && obj.Deleted)
					base.InternalRemoveAt(i, false);
			}
		}

		int IObjectList.Count
		{
			get
			{
				DropDeletedObjects();
				return Count;
			}
		}

		IObjectInstance IObjectList.this[int index]
		{
			get
			{
				DropDeletedObjects();
				return this[index];
			}
		}

		/// <summary>
		/// The element at index, as it is stored.
		/// </summary>
		public IElement InternalGet(int index)
		{
			return base[index];
		}

		/// <summary>
		/// True when the object is in the list.
		/// </summary>
		public bool Contains(IObject value)
		{
			if (value == null)
				return false;
			for (int i = 0; i < Count; i++)
			{
				IObject obj = base[i] as IObject;
				if (obj != null && object.ReferenceEquals(obj.ObjectInstance, value.ObjectInstance))
					return true;
			}
			return false;
		}

		/// <summary>
		/// The list seen as a typed list of the model's objects; changes go to this list.
		/// </summary>
		public IEcoList<T> GetAsEcoList<T>() where T : class, IEcoObject
		{
			return new ObjectCollectionEcoList<T>(this);
		}

		/// <summary />
		protected override void OnValueChanged()
		{
			if (!m_HasEventsDisabled)
				base.OnValueChanged();
		}
	}
}
