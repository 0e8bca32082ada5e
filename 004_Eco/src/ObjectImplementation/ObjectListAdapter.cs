/*
 * Wraps a non-generic IList and forwards every call to it, so the wrapper adds no storage or
 * checks of its own. ObjectListAdapter exposes the IList members, some only through explicit
 * interface implementation; ObjectListAdapterX<T> adds IList<T> on top by casting items to T on
 * read and passing them through on write, and its generic enumerator wraps the base enumerator in
 * ObjectEnumeratorAdapter<T>. The generic ObjectListAdapter<T> instead casts the given list to
 * IEcoList<T> and hands it to EcoListShimBase<T>.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Eco.ObjectImplementation
{
	public class ObjectListAdapter : IList
	{
		private readonly IList fAdaptee;

		protected IList Adaptee
		{
			get
			{
				return this.fAdaptee;
			}
		}

		public ObjectListAdapter(IList list)
		{
			this.fAdaptee = list;
		}

		public void Clear()
		{
			Adaptee.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return Adaptee.GetEnumerator();
		}

		#region IList Members

		bool IList.Contains(object value)
		{
			return Adaptee.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return Adaptee.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			Adaptee.Insert(index, value);
		}

		void IList.Remove(object value)
		{
			Adaptee.Remove(value);
		}

		#endregion

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			Adaptee.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get { return Adaptee.SyncRoot; }
		}

		public bool IsSynchronized
		{
			get { return Adaptee.IsSynchronized; }
		}
		#endregion

		#region IList Members

		public void RemoveAt(int index)
		{
			Adaptee.RemoveAt(index);
		}

		object IList.this[int index]
		{
			get
			{
				return Adaptee[index];
			}
			set
			{
				Adaptee[index] = value;
			}
		}

		public bool IsReadOnly
		{
			get { return Adaptee.IsReadOnly; }
		}

		int IList.Add(object value)
		{
			return Adaptee.Add(value);
		}

		#endregion

		#region ICollection Members

		public int Count
		{
			get { return Adaptee.Count; }
		}

		#endregion

		#region IList Members

		bool IList.IsFixedSize
		{
			get { return Adaptee.IsFixedSize; }
		}

		#endregion

	}

	public class ObjectEnumeratorAdapter<T> : IEnumerator<T>
	{
		readonly IEnumerator adaptee;

		public ObjectEnumeratorAdapter(IEnumerator enumerator)
		{
			this.adaptee = enumerator;
		}

		#region IEnumerator<T> Members

		T IEnumerator<T>.Current
		{
			// Casting on each read means an item of another type fails here with an
			// InvalidCastException, not when it was added.
			get { return (T)this.adaptee.Current; }
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Empty because the wrapped IEnumerator has no Dispose and the adapter owns no resources.
		/// </summary>
		void IDisposable.Dispose()
		{
		}

		#endregion

		#region IEnumerator Members

		bool IEnumerator.MoveNext()
		{
			return this.adaptee.MoveNext();
		}

		void IEnumerator.Reset()
		{
			this.adaptee.Reset();
		}

		object IEnumerator.Current
		{
			get { return this.adaptee.Current; }
		}

		#endregion
	}

	public class ObjectListAdapterX<T> : ObjectListAdapter, IList<T>
	{
		public ObjectListAdapterX(IList list) : base (list)
		{
		}

		#region IEnumerable<T> Members

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return new ObjectEnumeratorAdapter<T>(this.GetEnumerator());
		}

		#endregion

		#region IList<T> Members

		bool ICollection<T>.Contains(T value)
		{
			return Adaptee.Contains(value);
		}

		int IList<T>.IndexOf(T value)
		{
			return Adaptee.IndexOf(value);
		}

		void IList<T>.Insert(int index, T value)
		{
			Adaptee.Insert(index, value);
		}

		bool ICollection<T>.Remove(T value)
		{
			// IList.Remove returns nothing, so Contains is checked first to report whether an item
			// was removed; this scans the list twice.
			if (Adaptee.Contains(value))
			{
				Adaptee.Remove(value);
				return true;
			}
			else
				return false;
		}

		void ICollection<T>.CopyTo(T[] array, int index)
		{
			((ICollection)Adaptee).CopyTo(array, index);
		}

		T IList<T>.this[int index]
		{
			get
			{
				// Reads cast to T as the generic enumerator does; writes need no cast since the
				// adaptee takes any object.
				return (T)this.Adaptee[index];
			}
			set
			{
				Adaptee[index] = value;
			}
		}

		void ICollection<T>.Add(T value)
		{
			Adaptee.Add(value);
		}

		#endregion
	}

	// 
	// Summary:
	//     Class used for hiding IList where only IList<T> is supported. Maps IList
	//     to a typed list without casting.
	//
	// Parameters:
	//   T:
	//     List item type
	//
	public sealed class ObjectListAdapter<T> : EcoListShimBase<T> where T:class, ObjectRepresentation.IEcoObject
	{
		/// <summary>
		/// The cast throws InvalidCastException at construction if the list does not implement
		/// IEcoList&lt;T&gt;.
		/// </summary>
		public ObjectListAdapter(System.Collections.IList adaptee) : base((IEcoList<T>)adaptee)
		{
		}
	}
}
