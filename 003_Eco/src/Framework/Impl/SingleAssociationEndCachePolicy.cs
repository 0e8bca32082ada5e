namespace Eco.Framework.Impl
{
	using System;
	using System.IO;
	using Eco.Cache;
	using Eco.DataRepresentation;
	using Eco.UmlRt;

	/// <summary>
	/// Keeps a single-valued end: the linked locator (or null) in its first slot, and in its
	/// second the object's order number in the ordered multi-valued end opposite (-1 when none).
	/// </summary>
	public abstract class SingleAssociationEndCachePolicy : AssociationEndCachePolicy
	{
		protected SingleAssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex)
			: base(owner, associationEnd, memberContentIndex, flagIndex)
		{
		}

		public override int GetMemberSlots()
		{
			return 2;
		}

		public override void Initialize(Object[] objectContents)
		{
			SetContents(objectContents, null);
			objectContents[MemberContentIndex + 1] = ClassCachePolicy.BoxedMinusOne;
		}

		protected override void SaveOldValue(Object[] objectContents)
		{
			base.SaveOldValue(objectContents);
			SetOldContents(objectContents, 1, objectContents[MemberContentIndex + 1]);
		}

		public override Object GetCurrentValue(CacheLocator locator)
		{
			return GetContents(locator);
		}

		public int GetOrderNo(CacheLocator locator)
		{
			return (int)GetObjectContents(locator)[MemberContentIndex + 1];
		}

		public int GetFetchedOrderNo(CacheLocator locator)
		{
			Object value = GetOldContents(GetObjectContents(locator), 1);
			return value == null ? -1 : (int)value;
		}

		/// <summary>
		/// Stores the order number, and tells the ordered end opposite that its list may have to
		/// be sorted again.
		/// </summary>
		public void SetOrderNo_cache(int orderNo, CacheLocator locator)
		{
			Object[] contents = GetObjectContents(locator);
			if ((int)contents[MemberContentIndex + 1] == orderNo)
				return;
			PreChange(contents);
			contents[MemberContentIndex + 1] = orderNo;
			PostChange(contents, locator);
			CacheLocator target = (CacheLocator)GetContents(contents);
			MainMultiAssociationEndCachePolicy opposite = OppositePolicy as MainMultiAssociationEndCachePolicy;
			if (target != null && opposite != null)
				opposite.MarkPossiblyOutOfOrder(target);
		}

		/// <summary>
		/// Links the object to value: the old target and, for a one-to-one association, the
		/// object that value pointed back at, are unlinked at the opposite end first.
		/// </summary>
		public override void SetCurrentValue(CacheLocator locator, Object value)
		{
			CacheLocator newTarget = (CacheLocator)value;
			Object[] contents = GetObjectContents(locator);
			CacheLocator oldTarget = (CacheLocator)GetContents(contents);
			if (object.ReferenceEquals(oldTarget, newTarget))
				return;
			if (newTarget != null && !Cache.GetUmlClass(newTarget).IsA(AssociationEnd.Type_))
				throw new ArgumentException(String.Format("{0} is not a {1}, the type of {2}.{3}",
					Cache.GetUmlClass(newTarget).Name, AssociationEnd.Type_.Name, Owner.UmlClass.Name, AssociationEnd.Name));
			if (OppositePolicy != null)
			{
				if (oldTarget != null)
					OppositePolicy.Unlink_Current(locator, oldTarget);
				if (newTarget != null)
					OppositePolicy.LinkTo_Current(locator, newTarget);
			}
			InternalSetCurrent(locator, newTarget);
		}

		/// <summary>
		/// Sets this end alone, with its persistence state and notification.
		/// </summary>
		protected void InternalSetCurrent(CacheLocator locator, CacheLocator newTarget)
		{
			Object[] contents = GetObjectContents(locator);
			if (object.ReferenceEquals(GetContents(contents), newTarget))
				return;
			PreChange(contents);
			SetContents(contents, newTarget);
			if (newTarget != null)
			{
				MultiAssociationEndCachePolicy opposite = OppositePolicy as MultiAssociationEndCachePolicy;
				if (opposite != null && AssociationEnd.OppositeEnd.Ordering == OrderingKind.Ordered)
					contents[MemberContentIndex + 1] = opposite.GetCount(newTarget) - 1;
			}
			else
				contents[MemberContentIndex + 1] = ClassCachePolicy.BoxedMinusOne;
			PostChange(contents, locator);
			ValueChanged(locator);
		}

		/// <summary>
		/// The opposite end linked OwningObject to NewLocator: this end of NewLocator now points
		/// at OwningObject, and whatever it pointed at before loses its link to NewLocator.
		/// </summary>
		public override void LinkTo_Current(CacheLocator NewLocator, CacheLocator OwningObject)
		{
			CacheLocator current = (CacheLocator)GetContents(OwningObject);
			if (object.ReferenceEquals(current, NewLocator))
				return;
			if (current != null && OppositePolicy != null)
				OppositePolicy.Unlink_Current(OwningObject, current);
			InternalSetCurrent(OwningObject, NewLocator);
		}

		public override void Unlink_Current(CacheLocator OldLocator, CacheLocator OwningObject)
		{
			if (object.ReferenceEquals(GetContents(OwningObject), OldLocator))
				InternalSetCurrent(OwningObject, null);
		}

		public override void LinkTo_fetched(CacheLocator NewLocator, CacheLocator OwningObject)
		{
			Object[] contents = GetObjectContents(OwningObject);
			if (GetHasOldValue(contents))
				SetOldMemberContent(contents, NewLocator);
		}

		public override void Unlink_fetched(CacheLocator OldLocator, CacheLocator OwningObject)
		{
			Object[] contents = GetObjectContents(OwningObject);
			if (GetHasOldValue(contents) && object.ReferenceEquals(GetOldMemberContent(contents), OldLocator))
				SetOldMemberContent(contents, null);
		}

		/// <summary>
		/// Reading a link from the store also sets the opposite end.
		/// </summary>
		public override void SetCurrentAndFetchedValue(Object value, CacheLocator locator)
		{
			CacheLocator newTarget = (CacheLocator)value;
			CacheLocator oldTarget = (CacheLocator)GetContents(locator);
			if (!object.ReferenceEquals(oldTarget, newTarget) && OppositePolicy != null)
			{
				if (oldTarget != null)
					OppositePolicy.Unlink_Current(locator, oldTarget);
				if (newTarget != null)
					OppositePolicy.LinkTo_Current(locator, newTarget);
			}
			base.SetCurrentAndFetchedValue(value, locator);
		}

		/// <summary>
		/// A stored end writes its target's id and order number; the ends at the other side are
		/// rebuilt from it when it is read.
		/// </summary>
		public override void DoSerialize(CacheLocator locator, Stream target, EcoSpaceSerializationConfig config)
		{
			if (!AssociationEnd.IsStoredInObject)
			{
				SerializeNonEmbeddedLink(locator, target, config);
				return;
			}
			BinaryWriter writer = new BinaryWriter(target);
			Object[] contents = GetObjectContents(locator);
			writer.Write(GetMemberFlags(contents));
			WriteLocator(target, (CacheLocator)GetContents(contents));
			writer.Write((int)contents[MemberContentIndex + 1]);
			if (GetHasOldValue(contents))
			{
				WriteLocator(target, (CacheLocator)GetOldMemberContent(contents));
				writer.Write(GetFetchedOrderNo(locator));
			}
		}

		public override void DoDeserialize(CacheLocator locator, Stream source)
		{
			BinaryReader reader = new BinaryReader(source);
			Object[] contents = GetObjectContents(locator);
			if (!AssociationEnd.IsStoredInObject)
			{
				SetMemberFlags(contents, (byte)(reader.ReadByte() | (GetMemberFlags(contents) & MemberFlags.MayBeOutOfOrder)));
				return;
			}
			SetMemberFlags(contents, reader.ReadByte());
			CacheLocator newTarget = ReadLocator(source);
			int orderNo = reader.ReadInt32();
			CacheLocator oldTarget = (CacheLocator)GetContents(contents);
			if (!object.ReferenceEquals(oldTarget, newTarget))
			{
				if (OppositePolicy != null && oldTarget != null)
					OppositePolicy.Unlink_Current(locator, oldTarget);
				SetContents(contents, newTarget);
				if (OppositePolicy != null && newTarget != null)
					OppositePolicy.LinkTo_Current(locator, newTarget);
			}
			contents[MemberContentIndex + 1] = orderNo;
			if (GetHasOldValue(contents))
			{
				SetOldMemberContent(contents, ReadLocator(source));
				SetOldContents(contents, 1, reader.ReadInt32());
			}
		}

		private void WriteLocator(Stream target, CacheLocator value)
		{
			BinaryWriter writer = new BinaryWriter(target);
			writer.Write(value != null);
			if (value != null)
				ObjectId.SerializeId(target, value.ObjectId);
		}

		private CacheLocator ReadLocator(Stream source)
		{
			BinaryReader reader = new BinaryReader(source);
			if (!reader.ReadBoolean())
				return null;
			return (CacheLocator)Cache.GetEnsuredLocatorById(ObjectId.DeserializeId(source));
		}
	}
}
