using System.Collections.Generic;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// The elements of an element collection. Content handed out to be shared is marked so; a
	/// collection that holds shared content copies it before it writes, so sharing is copy on write.
	/// </summary>
	internal sealed class ElementCollectionContentImpl<T> where T : class, IElement
	{
		private readonly List<T> m_Items;
		private bool m_Shared;

		/// <summary />
		public ElementCollectionContentImpl()
		{
			m_Items = new List<T>();
		}

		/// <summary />
		public ElementCollectionContentImpl(IEnumerable<T> items)
		{
			m_Items = new List<T>(items);
		}

		/// <summary>
		/// True once the content has been handed out to be shared.
		/// </summary>
		public bool Shared
		{
			get { return m_Shared; }
		}

		/// <summary>
		/// Marks the content shared and returns it.
		/// </summary>
		public ElementCollectionContentImpl<T> Share()
		{
			m_Shared = true;
			return this;
		}

		/// <summary>
		/// An unshared copy holding the same elements.
		/// </summary>
		public ElementCollectionContentImpl<T> Copy()
		{
			return new ElementCollectionContentImpl<T>(m_Items);
		}

		/// <summary />
		public int Count
		{
			get { return m_Items.Count; }
		}

		/// <summary />
		public T this[int index]
		{
			get { return m_Items[index]; }
			set { m_Items[index] = value; }
		}

		/// <summary />
		public void Insert(int index, T item)
		{
			m_Items.Insert(index, item);
		}

		/// <summary />
		public void RemoveAt(int index)
		{
			m_Items.RemoveAt(index);
		}

		/// <summary />
		public void Clear()
		{
			m_Items.Clear();
		}

		/// <summary>
		/// The index of the first element IsEqual to item (null matches null), or -1.
		/// </summary>
		public int IndexOf(IElement item)
		{
			for (int i = 0; i < m_Items.Count; i++)
			{
				T current = m_Items[i];
				if (current == null ? item == null : item != null && current.IsEqual(item))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The elements, as a snapshot.
		/// </summary>
		public T[] ToArray()
		{
			return m_Items.ToArray();
		}
	}
}
