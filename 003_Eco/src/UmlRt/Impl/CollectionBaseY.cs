using System;
using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Ordered, typed collection that the model element collections build on. It keeps the order of
	/// addition, and it works with collection initializers.
	/// </summary>
	public class CollectionBaseY<T> : ICollection, IEnumerable<T>
	{
		readonly List<T> m_List = new List<T>();

		/// <summary>
		/// Gets the element at the specified index.
		/// </summary>
		public T this[int index]
		{
			get { return m_List[index]; }
		}

		/// <summary>
		/// Gets the number of elements.
		/// </summary>
		public int Count
		{
			get { return m_List.Count; }
		}

		/// <summary>
		/// Adds an element at the end.
		/// </summary>
		public void Add(T value)
		{
			m_List.Add(value);
		}

		/// <summary>
		/// Determines whether the collection holds the element.
		/// </summary>
		public bool Contains(T value)
		{
			return m_List.Contains(value);
		}

		/// <summary>
		/// Sorts the elements in place.
		/// </summary>
		public void Sort(IComparer<T> comparer)
		{
			m_List.Sort(comparer);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)m_List).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)m_List).SyncRoot; }
		}
	}
}
