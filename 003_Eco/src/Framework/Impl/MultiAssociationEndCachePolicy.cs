/*
 * Caches a many-valued association end as a LocatorList of linked objects kept in the owning
 * object's contents. Reads go through adapters: GetCurrentValue wraps the live list and
 * GetFetchedValue wraps the old copy saved by CopyOldLocatorList. Both value setters throw, so
 * changes come only through the internal add and resort calls. Positional reads call EnsureOrder
 * first. In MainMultiAssociationEndCachePolicy, an ordered end flagged as possibly out of order is
 * checked and resorted once, and then the flag is cleared.
 */
namespace Eco.Framework.Impl
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Eco.Cache;
	using Eco.DataRepresentation;
	using Eco.Handles;
	using Eco.ObjectImplementation;
	using Eco.UmlRt;

	public abstract class MultiAssociationEndCachePolicy: AssociationEndCachePolicy
	{
		public MultiAssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex) :
			base(owner, associationEnd, memberContentIndex, flagIndex)
		{}

		public abstract void EnsureOrder(CacheLocator owningObject);

		public override void DoDeserialize(CacheLocator locator, Stream source)
		{
			BinaryReader reader=new BinaryReader(source);
			Object[] content=GetObjectContents(locator);
			// The member flag byte comes from the stream, except that bit 16 of the byte already
			// in memory is kept.
			SetMemberFlags(content, (byte)(reader.ReadByte()|(GetMemberFlags(content)&16)));
		}

		public override void DoSerialize(CacheLocator locator, Stream target, EcoSpaceSerializationConfig config)
		{
			SerializeNonEmbeddedLink(locator, target, config);
		}

		/// <summary>
		/// A list of locators with an optional dictionary used only to speed up Contains. The
		/// dictionary is built lazily, then kept in step by Add, Remove and RemoveAt.
		/// </summary>
		public class LocatorList
		{
			private List<CacheLocator> list=new List<CacheLocator>();
			private Dictionary<CacheLocator, bool> hash;
			/// <summary>
			/// Once the dictionary exists, adding a locator already in the list makes
			/// Dictionary.Add throw, so entries must be unique from then on.
			/// </summary>
			public void Add(CacheLocator loc)
			{
				list.Add(loc);
				if(hash!=null)
					hash.Add(loc, true);
			}

			public LocatorList()
			{}

			/// <summary>
			/// Copies the locators only; the copy builds its own dictionary when it needs one.
			/// </summary>
			public LocatorList(LocatorList source)
			{
				list.AddRange(source.list);
			}

			public LocatorList(IEnumerable<CacheLocator> source)
			{
				list.AddRange(source);
			}


			public CacheLocator this[int index]
			{
				get{return list[index];}
			}

			public void RemoveAt(int index)
			{
				CacheLocator locator=list[index];
				list.RemoveAt(index);
				if(hash!=null)
					hash.Remove(locator);
			}

			public CacheLocator[] ToArray()
			{
				return list.ToArray();
			}

			/// <summary>
			/// With a dictionary, a locator not in it is ignored. Without one, List.Remove drops
			/// the first match.
			/// </summary>
			public void Remove(CacheLocator loc)
			{
				if(hash!=null)
				{
					bool contained=hash.ContainsKey(loc);
					if(contained)
					{
						hash.Remove(loc);
						list.Remove(loc);
					}
				}
				else
					list.Remove(loc);
			}
		
			public int Count
			{
				get{return list.Count;}
			}

			public int IndexOf(CacheLocator loc)
			{
				return list.IndexOf(loc);
			}

			/// <summary>
			/// Lists under five items are scanned linearly. For example, the first Contains on a
			/// list of five builds a dictionary with those five entries, and later checks use it.
			/// </summary>
			public bool Contains(CacheLocator loc)
			{
				if(hash==null && list.Count<5)
					return list.Contains(loc);

				if(hash==null)
				{
					hash=new Dictionary<CacheLocator, bool>(list.Count);
					foreach(CacheLocator tmp in list)
						hash.Add(tmp, true);
				}
				return hash.ContainsKey(loc);
			}
		}


		public LocatorList GetEnsuredContentAsLocatorList(CacheLocator owningObject)
		{
			LocatorList list=GetContentAsLocatorList(owningObject);
			if(list==null)
			{
				list=new LocatorList();
				SetContents(owningObject, list);
			}
			return list;
		}

		public LocatorList GetContentAsLocatorList(CacheLocator owningObject)
		{
			return (LocatorList)GetContents(owningObject);
		}

		public override void SetFetchedValue(CacheLocator owningObject, object value)
		{
			throw new InvalidOperationException(HandlesStringRes.sMultiLinksNotModifiableInICache);
		}

		/// <summary>
		/// Each call returns a new adapter bound to the owner, which is a live view rather than a
		/// snapshot.
		/// </summary>
		public override object GetFetchedValue(CacheLocator owningObject)
		{
			return new CacheMultilinkFetchedValueAdapter(owningObject, this);
		}

		public virtual void FreeContent()
		{}

		public override void SetCurrentValue(CacheLocator owningObject, object value)
		{
			throw new InvalidOperationException();
		}

		public override  object GetCurrentValue(CacheLocator owningObject)
		{
			return new CacheMultilinkCurrentValueAdapter(owningObject, this);
		}


		public abstract int GetCount(CacheLocator owningObject);

		/// <summary>
		/// An empty end returns -1 without sorting or creating a list.
		/// </summary>
		public int IndexOfLocator(CacheLocator item, CacheLocator owningObject)
		{
			if(GetCount(owningObject)==0)
				return -1;

			EnsureOrder(owningObject);
			return GetEnsuredContentAsLocatorList(owningObject).IndexOf(item);
		}

		/// <summary>
		/// Membership does not depend on order, so no EnsureOrder call is made.
		/// </summary>
		public bool IncludesLocator(CacheLocator item, CacheLocator owningObject)
		{
			if(GetCount(owningObject)==0)
				return false;

			return GetEnsuredContentAsLocatorList(owningObject).Contains(item);
		}

		public CacheLocator GetLocator(int index, CacheLocator owningObject)
		{
			EnsureOrder(owningObject);
			return GetEnsuredContentAsLocatorList(owningObject)[index];
		}
		/// <summary>
		/// Stores a separate copy, empty when there are no contents, so later changes to the
		/// current list do not alter the saved old value.
		/// </summary>
		protected void CopyOldLocatorList(Object[] objectContents)
		{
			LocatorList members=(LocatorList)GetContents(objectContents);
			if (members!=null)
				SetOldMemberContent(objectContents, new LocatorList(members));
			else
				SetOldMemberContent(objectContents, new LocatorList());
		}

		public void InternalAddLocator(CacheLocator owningObject, CacheLocator locator)
		{
			LocatorList locatorList=GetEnsuredContentAsLocatorList(owningObject);
			locatorList.Add(locator);
		}

		/// <summary>
		/// Sorts the locators by the matching keys in ascending order, and sorts the caller's keys
		/// array in place as well. For example, keys {3,1,2} with locators {A,B,C} give {B,C,A}.
		/// The result is stored as a new list.
		/// </summary>
		public void ResortContents(CacheLocator owningObject, int[] keys)
		{
			LocatorList list=GetEnsuredContentAsLocatorList(owningObject);
			CacheLocator[] members=list.ToArray();
			Array.Sort<int, CacheLocator>(keys, members, keys.GetLowerBound(0), keys.Length, null);
			SetContents(owningObject, new LocatorList(members));
		}
	}

	public abstract class MainMultiAssociationEndCachePolicy: MultiAssociationEndCachePolicy
	{
		public MainMultiAssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex) :
			base(owner, associationEnd, memberContentIndex, flagIndex)
		{}

		protected abstract bool IsInOrder(CacheLocator owningObject);
		protected abstract void Resort(CacheLocator owningObject);

		/// <summary>
		/// Only a flagged end is checked, and the flag is cleared after the check whether or not a
		/// resort was needed.
		/// </summary>
		public override void EnsureOrder(CacheLocator owningObject)
		{
			if(GetMayBeOutOfOrder(GetObjectContents(owningObject)))
			{
				if(!IsInOrder(owningObject))
					Resort(owningObject);
				SetMayBeOutOfOrder(GetObjectContents(owningObject), false);
			}
		}

		/// <summary>
		/// Ignored for unordered ends or when the end is already flagged, so ValueChanged fires
		/// once per flagging until EnsureOrder clears the flag.
		/// </summary>
		public void MarkPossiblyOutOfOrder(CacheLocator owningObject)
		{
			if(AssociationEnd.Ordering!=OrderingKind.Ordered
				|| GetMayBeOutOfOrder(GetObjectContents(owningObject)))
				return;
			SetMayBeOutOfOrder(GetObjectContents(owningObject), true);
			ValueChanged(owningObject);
		}
	}
}
