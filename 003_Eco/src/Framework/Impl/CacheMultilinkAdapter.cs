/*
 * Presents one multi-valued association end of a cached object as a read-only non-generic IList.
 * The base class keeps the owning object's locator and the end's cache policy, and it rejects
 * every mutating call with NotSupportedException. The current-value subclass forwards count,
 * indexing and lookups to the policy, which puts the list in order before positional reads. The
 * fetched-value subclass reads the old-member LocatorList saved in the object's contents.
 * Enumeration goes through CacheMultilinkEnumerator, which reads the adapter by position.
 */
using System.Collections;

namespace Eco.Framework.Impl
{
	using System;
	using Eco.Handles;

	public abstract class CacheMultilinkAdapter: IList
	{
		public abstract int Count {get;}

		public abstract bool Contains(object value);

		public abstract int IndexOf(object value);

		/// <summary>
		/// Neither argument is checked. The adapter holds no list of its own, so every read goes
		/// back to the policy for this owning object and sees its state at that moment.
		/// </summary>
		public CacheMultilinkAdapter(CacheLocator locator, MultiAssociationEndCachePolicy listController)
		{
			m_ListController=listController;
			m_Locator=locator;
		}
		private readonly MultiAssociationEndCachePolicy m_ListController;
		private readonly CacheLocator m_Locator;

		protected MultiAssociationEndCachePolicy ListController
		{get{return m_ListController;}}
		
		protected CacheLocator Locator
		{get{return m_Locator;}}

		#region IList Members
	
		public bool IsReadOnly
		{get {return true;}}

		public bool IsFixedSize
		{get {return false;}}

		/// <summary>
		/// The base getter returns null for any index, and both subclasses override it with a real
		/// lookup. Setting always throws, in line with IsReadOnly.
		/// </summary>
		public virtual object this[int index]
		{
			get {return null;}
			set { throw new NotSupportedException(HandlesStringRes.sListIsReadOnly); }
		}

		#endregion
		#region ICollection Members

		/// <summary>
		/// Locking on SyncRoot locks the policy object itself, so all adapters built on the same
		/// policy share one lock.
		/// </summary>
		public object SyncRoot
		{get {return m_ListController;}}

		public bool IsSynchronized
		{get {return false;}}

		#endregion
		#region IList Members
	
		public int Add(object value)
		{
			throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
		}

		public void Clear()
		{
			throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
		}
	
		#endregion

		#region ICollection Members
	
		/// <summary>
		/// Treats the target array as an IList and writes element t to position index+t, re-reading
		/// Count on each pass. For example, three items copied at index 2 fill slots 2, 3 and 4.
		/// </summary>
		public void CopyTo(Array arr, int index)
		{
			IList target=arr;
			for(int t=0;t<this.Count;t++)
				target[t+index]=this[t];
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new CacheMultilinkEnumerator(this);
		}

		#endregion

		#region IList Members


		public void Insert(int index, object value)
		{
			throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
		}

		public void Remove(object value)
		{
			throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
		}

		public void RemoveAt(int index)
		{
			throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
		}

		#endregion
	}

	public class CacheMultilinkCurrentValueAdapter: CacheMultilinkAdapter
	{
		public CacheMultilinkCurrentValueAdapter(CacheLocator OwningObject, MultiAssociationEndCachePolicy ListController): base(OwningObject, ListController) {}
		
		/// <summary>
		/// Goes through GetLocator, which first brings the list into order, so positions follow the
		/// association end's ordering.
		/// </summary>
		public override object this[int index]
		{
			get {return ListController.GetLocator(index, Locator);}
		}

		public override int Count
		{
			get {return ListController.GetCount(Locator);}
		}

		/// <summary>
		/// The argument is cast to CacheLocator, so a value of another type throws
		/// InvalidCastException.
		/// </summary>
		public override bool Contains(object value)
		{
			return ListController.IncludesLocator((CacheLocator)value, Locator);
		}

		public override int IndexOf(object value)
		{
			return ListController.IndexOfLocator((CacheLocator)value, Locator);
		}
	}

	public class CacheMultilinkFetchedValueAdapter: CacheMultilinkAdapter
	{
		public CacheMultilinkFetchedValueAdapter(CacheLocator OwningObject, MultiAssociationEndCachePolicy ListController): base(OwningObject, ListController) {}

		/// <summary>
		/// Reads the object's contents through the policy and takes the old member content from
		/// them, which is the copy saved by CopyOldLocatorList. It is looked up again on every call
		/// rather than kept.
		/// </summary>
		private MultiAssociationEndCachePolicy.LocatorList GetList()
		{
			object value=ListController.GetOldMemberContent(ListController.GetObjectContents(Locator));
			return (MultiAssociationEndCachePolicy.LocatorList)value;
		}

		public override object this[int index]
		{
			get {return GetList()[index];}
		}

		public override int Count
		{
			get {return GetList().Count;}
		}

		public override int IndexOf(object value)
		{
			return GetList().IndexOf((CacheLocator)value);
		}

		public override bool Contains(object value)
		{
			return GetList().Contains((CacheLocator)value);
		}
	}
}
