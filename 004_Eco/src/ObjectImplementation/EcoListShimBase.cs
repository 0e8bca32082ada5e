/*
 * An abstract adapter holding one IEcoList<T> and passing each IList<T>, ICollection<T> and
 * IEnumerable<T> member to it unchanged, so results and exceptions are those of the wrapped list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.ObjectImplementation
{
	/// <summary>
	/// Shows an IEcoList&lt;T&gt; as an IList&lt;T&gt; only, so that its untyped IList face is
	/// hidden. Every call goes straight to the wrapped list.
	/// </summary>
	public abstract class EcoListShimBase<T> : IList<T> where T : class, IEcoObject
	{
		private readonly IEcoList<T> m_Adaptee;

		protected EcoListShimBase(IEcoList<T> adaptee)
		{
			// Rejecting null here lets every forwarding member use m_Adaptee without checks.
			if (adaptee == null)
				throw new ArgumentNullException("adaptee");
			m_Adaptee = adaptee;
		}

		#region IList<T> Members

		public int IndexOf(T item)
		{
			return m_Adaptee.IndexOf(item);
		}

		public void Insert(int index, T item)
		{
			m_Adaptee.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			m_Adaptee.RemoveAt(index);
		}

		public T this[int index]
		{
			get { return m_Adaptee[index]; }
			set { m_Adaptee[index] = value; }
		}

		#endregion

		#region ICollection<T> Members

		public void Add(T item)
		{
			m_Adaptee.Add(item);
		}

		public void Clear()
		{
			m_Adaptee.Clear();
		}

		public bool Contains(T item)
		{
			return m_Adaptee.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			m_Adaptee.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// This resolves to the Count that IEcoList redeclares, so the call is not ambiguous
		/// between IList&lt;T&gt; and IList.
		/// </summary>
		public int Count
		{
			get { return m_Adaptee.Count; }
		}

		public bool IsReadOnly
		{
			get { return m_Adaptee.IsReadOnly; }
		}

		public bool Remove(T item)
		{
			return m_Adaptee.Remove(item);
		}

		#endregion

		#region IEnumerable<T> Members

		public IEnumerator<T> GetEnumerator()
		{
			return m_Adaptee.GetEnumerator();
		}

		/// <summary>
		/// IEnumerator&lt;T&gt; derives from IEnumerator, so the typed enumerator serves the
		/// untyped call too.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_Adaptee.GetEnumerator();
		}

		#endregion
	}
}
