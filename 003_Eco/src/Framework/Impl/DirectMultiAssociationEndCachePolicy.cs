namespace Eco.Framework.Impl
{
	using System;
	using Eco.Cache;
	using Eco.UmlRt;

	/// <summary>
	/// Keeps a multi-valued end as a LocatorList. It is changed only from the single ends
	/// opposite it; when ordered, its order is that of their order numbers.
	/// </summary>
	public class DirectMultiAssociationEndCachePolicy : MainMultiAssociationEndCachePolicy
	{
		public DirectMultiAssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex)
			: base(owner, associationEnd, memberContentIndex, flagIndex)
		{
		}

		public override int GetCount(CacheLocator owningObject)
		{
			LocatorList list = GetContentAsLocatorList(owningObject);
			return list == null ? 0 : list.Count;
		}

		/// <summary>
		/// The order numbers of the members, read from the single end opposite; all -1 when that
		/// end is not single.
		/// </summary>
		private int[] GetKeys(CacheLocator owningObject)
		{
			LocatorList list = GetEnsuredContentAsLocatorList(owningObject);
			int[] keys = new int[list.Count];
			SingleAssociationEndCachePolicy opposite = OppositePolicy as SingleAssociationEndCachePolicy;
			for (int i = 0; i < keys.Length; i++)
				keys[i] = opposite == null ? -1 : opposite.GetOrderNo(list[i]);
			return keys;
		}

		protected override bool IsInOrder(CacheLocator owningObject)
		{
			int[] keys = GetKeys(owningObject);
			for (int i = 1; i < keys.Length; i++)
				if (keys[i - 1] > keys[i])
					return false;
			return true;
		}

		protected override void Resort(CacheLocator owningObject)
		{
			ResortContents(owningObject, GetKeys(owningObject));
		}

		/// <summary>
		/// Starts empty; the list is made on first use.
		/// </summary>
		public override void Initialize(Object[] objectContents)
		{
			SetContents(objectContents, null);
		}

		protected override void SaveOldValue(Object[] objectContents)
		{
			CopyOldLocatorList(objectContents);
		}

		public override void LinkTo_Current(CacheLocator NewLocator, CacheLocator OwningObject)
		{
			LocatorList list = GetEnsuredContentAsLocatorList(OwningObject);
			if (list.Contains(NewLocator))
				return;
			Object[] contents = GetObjectContents(OwningObject);
			PreChange(contents);
			InternalAddLocator(OwningObject, NewLocator);
			PostChange(contents, OwningObject);
			ValueChanged(OwningObject);
		}

		public override void Unlink_Current(CacheLocator OldLocator, CacheLocator OwningObject)
		{
			LocatorList list = GetContentAsLocatorList(OwningObject);
			if (list == null || !list.Contains(OldLocator))
				return;
			Object[] contents = GetObjectContents(OwningObject);
			PreChange(contents);
			list.Remove(OldLocator);
			PostChange(contents, OwningObject);
			ValueChanged(OwningObject);
		}

		public override void LinkTo_fetched(CacheLocator NewLocator, CacheLocator OwningObject)
		{
			Object[] contents = GetObjectContents(OwningObject);
			LocatorList old = GetOldMemberContent(contents) as LocatorList;
			if (GetHasOldValue(contents) && old != null && !old.Contains(NewLocator))
				old.Add(NewLocator);
		}

		public override void Unlink_fetched(CacheLocator OldLocator, CacheLocator OwningObject)
		{
			Object[] contents = GetObjectContents(OwningObject);
			LocatorList old = GetOldMemberContent(contents) as LocatorList;
			if (GetHasOldValue(contents) && old != null)
				old.Remove(OldLocator);
		}
	}
}
