/*
 * Tuple part adapter for collection-valued features that also presents the part as an
 * IElementCollection. Count, the indexer getter, Contains, IndexOf, EnsureRange, CopyTo, the sync
 * members and enumeration forward to the wrapped collection. Every member that would change the
 * collection throws. SupportsAddNew, SupportsRemoveAt and SupportsMove all report false.
 */
using System;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary />
	public class TuplePartImpl_ElementCollection : TuplePartImpl, IElementCollection
	{
		readonly IElementCollection m_Collection;

		protected override IElement GetValue()
		{
			return m_Collection;
		}

		/// <summary />
		public TuplePartImpl_ElementCollection(IElementCollection value, IStructuralFeature structuralFeature, TupleImpl owner, bool isReadOnly)
			: base(structuralFeature, owner, isReadOnly)
		{
			// The collection may be null when the tuple had no part for a feature that is a
			// collection of class elements; the forwarding members dereference it directly.
			m_Collection = value;
		}

		#region IElementCollection Members

		/// <summary />
		public void Add(IElement value)
		{
			throw new NotImplementedException();
		}

		/// <summary />
		public void Clear()
		{
			throw new NotImplementedException();
		}

		/// <summary />
		public bool Contains(IElement value)
		{
			return m_Collection.Contains(value);
		}

		/// <summary />
		public bool SupportsAddNew
		{
			get { return false; }
		}

		/// <summary />
		public bool SupportsRemoveAt
		{
			get { return false; }
		}

		/// <summary />
		public IElement AddNew()
		{
			throw new NotImplementedException();
		}

		/// <summary />
		public int IndexOf(IElement value)
		{
			return m_Collection.IndexOf(value);
		}

		/// <summary />
		public void Insert(int index, IElement value)
		{
			throw new NotImplementedException();
		}

		/// <summary />
		public bool SupportsMove
		{
			get { return false; }
		}

		/// <summary />
		public void Move(int fromPos, int toPos)
		{
			throw new NotImplementedException();
		}

		/// <summary />
		public void Remove(IElement value)
		{
			throw new NotImplementedException();
		}

		/// <summary />
		public void RemoveAt(int index)
		{
			throw new NotImplementedException();
		}

		/// <summary />
		public void EnsureRange(int fromIndex, int toIndex)
		{
			m_Collection.EnsureRange(fromIndex, toIndex);
		}

		/// <summary />
		public IElement this[int index]
		{
			get
			{
				// Reads go to the wrapped collection each time, so they reflect its current
				// contents rather than a copy.
				return m_Collection[index];
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		#endregion

		#region IElementCollection Members

		/// <summary />
		public ICollectionType UmlCollectionType
		{
			// This is the wrapped collection's own type, which can differ from UmlType, because
			// UmlType comes from the structural feature.
			get { return m_Collection.UmlCollectionType; }
		}

		#endregion

		#region ICollection Members

		/// <summary />
		public void CopyTo(Array array, int index)
		{
			m_Collection.CopyTo(array, index);
		}

		/// <summary />
		public int Count
		{
			get { return m_Collection.Count; }
		}

		/// <summary />
		public bool IsSynchronized
		{
			get { return m_Collection.IsSynchronized; }
		}

		/// <summary />
		public object SyncRoot
		{
			get { return m_Collection.SyncRoot; }
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_Collection.GetEnumerator();
		}

		#endregion
	}
}
