/*
 * Presents an object list as a typed IList of the model's .NET objects of type T, and keeps no
 * items of its own. Each read maps the list's element at an index to its .NET object through
 * ToItem. Each write first turns a .NET object or an IObject into an IObject through ToObject,
 * then hands it to the list. Read-only state and count come from the wrapped list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.ObjectImplementation;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A list of objects seen as a typed list of the model's .NET objects. It holds nothing of its
	/// own: every read and change goes to the object list.
	/// </summary>
	public class ObjectCollectionEcoList<T> : IEcoList<T> where T : class, IEcoObject
	{
		private readonly ObjectCollectionImpl m_List;

		/// <summary />
		public ObjectCollectionEcoList(ObjectCollectionImpl list)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			m_List = list;
		}

		/// <summary>
		/// The .NET object of the element; an element that is no object gives null.
		/// </summary>
		private static T ToItem(IElement element)
		{
			IObject obj = element as IObject;
			// An element that is not an IObject, has no instance or is the null instance gives
			// null, and a .NET object that is not a T also gives null through the as cast.
			if (obj == null || obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance)
				return null;
			return obj.ObjectInstance.AsObject as T;
		}

		private static IObject ToObject(object value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			IEcoObject ecoObject = value as IEcoObject;
			if (ecoObject != null)
				return ecoObject.AsIObject();
			IObject obj = value as IObject;
			if (obj != null)
				return obj;
			// Only an IEcoObject, taken by its AsIObject, or an IObject itself gets past this
			// point; any other value throws.
			throw new ArgumentException(string.Format("A {0} is not an object of the model", value.GetType().Name), "value");
		}

		/// <summary />
		public IObjectList AsIObjectList
		{
			get { return m_List; }
		}

		/// <summary />
		public IEcoServiceProvider ServiceProvider
		{
			get { return m_List.ServiceProvider; }
		}

		/// <summary />
		public int Count
		{
			get { return ((IObjectList)m_List).Count; }
		}

		/// <summary />
		public T this[int index]
		{
			get { return ToItem(m_List.InternalGet(index)); }
			set { ((IElementCollection)m_List)[index] = ToObject(value); }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { ((IElementCollection)m_List)[index] = ToObject(value); }
		}

		/// <summary />
		public bool IsReadOnly
		{
			get { return m_List.ReadOnly; }
		}

		/// <summary />
		public bool IsFixedSize
		{
			// A read-only list can neither grow nor shrink, so fixed size follows ReadOnly.
			get { return m_List.ReadOnly; }
		}

		/// <summary />
		public void Clear()
		{
			m_List.Clear();
		}

		/// <summary />
		public void RemoveAt(int index)
		{
			m_List.RemoveAt(index);
		}

		/// <summary />
		public int IndexOf(T item)
		{
			// A null item is reported as absent without asking the list.
			if (item == null)
				return -1;
			return m_List.IndexOf(item.AsIObject());
		}

		/// <summary />
		public void Insert(int index, T item)
		{
			m_List.Insert(index, ToObject(item));
		}

		/// <summary />
		public void Add(T item)
		{
			m_List.Add(ToObject(item));
		}

		/// <summary />
		public bool Contains(T item)
		{
			return item != null && m_List.Contains(item.AsIObject());
		}

		/// <summary />
		public void CopyTo(T[] array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			for (int i = 0; i < Count; i++)
				array[arrayIndex + i] = this[i];
		}

		/// <summary />
		public bool Remove(T item)
		{
			// Contains is checked first so that the result is false when nothing would be removed.
			if (!Contains(item))
				return false;
			m_List.Remove(item.AsIObject());
			return true;
		}

		/// <summary />
		public IEnumerator<T> GetEnumerator()
		{
			// Count is read once at the start, and each item is then read by index as the
			// enumeration reaches it.
			int count = Count;
			for (int i = 0; i < count; i++)
				yield return this[i];
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		int IList.Add(object value)
		{
			m_List.Add(ToObject(value));
			// Returns the last index after adding, which is where the new item is when Add
			// appends.
			return m_List.Count - 1;
		}

		bool IList.Contains(object value)
		{
			// Unlike ToObject, the untyped lookups take only an IEcoObject. An IObject or any
			// other value gives false here, -1 from IndexOf and no removal from Remove.
			return value is IEcoObject && m_List.Contains(((IEcoObject)value).AsIObject());
		}

		int IList.IndexOf(object value)
		{
			return value is IEcoObject ? m_List.IndexOf(((IEcoObject)value).AsIObject()) : -1;
		}

		void IList.Insert(int index, object value)
		{
			m_List.Insert(index, ToObject(value));
		}

		void IList.Remove(object value)
		{
			if (value is IEcoObject)
				m_List.Remove(((IEcoObject)value).AsIObject());
		}

		void ICollection.CopyTo(Array array, int index)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			for (int i = 0; i < Count; i++)
				array.SetValue(this[i], index + i);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return m_List; }
		}
	}
}
