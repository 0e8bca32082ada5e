namespace Eco.Framework.Impl
{
	using System;
	using System.IO;
	using System.Runtime.Serialization.Formatters.Binary;
	using Eco.Cache;
	using Eco.DataRepresentation;
	using Eco.Handles;
	using Eco.UmlRt;

	/// <summary>
	/// Keeps one structural feature's value in the content arrays of its class. The member owns
	/// its content slots (from MemberContentIndex on, GetMemberSlots of them) and one flag byte at
	/// FlagIndex in the flags array (slot 0); an old (fetched) value is kept in the class's
	/// old-value slot, an array with the layout of the content array, made on first need.
	/// </summary>
	public abstract class MemberCachePolicy
	{
		/// <summary>
		/// Bits of the member flag byte. The two low bits hold the member's persistence state.
		/// </summary>
		protected static class MemberFlags
		{
			public const int PersistenceStateMask = 0x03;
			public const int Touched = 0x04;
			public const int HasOldValue = 0x08;
			public const int MayBeOutOfOrder = 0x10;
		}

		private readonly ClassCachePolicy m_Owner;
		private readonly IStructuralFeature m_StructuralFeature;
		private readonly int m_MemberContentIndex;
		private readonly int m_FlagIndex;

		protected MemberCachePolicy(ClassCachePolicy owner, IStructuralFeature structuralFeature, int memberContentIndex, int flagIndex)
		{
			m_Owner = owner;
			m_StructuralFeature = structuralFeature;
			m_MemberContentIndex = memberContentIndex;
			m_FlagIndex = flagIndex;
		}

		public ClassCachePolicy Owner
		{
			get { return m_Owner; }
		}

		public CacheImpl Cache
		{
			get { return m_Owner.Owner; }
		}

		public IStructuralFeature StructuralFeature
		{
			get { return m_StructuralFeature; }
		}

		public int MemberContentIndex
		{
			get { return m_MemberContentIndex; }
		}

		public int FlagIndex
		{
			get { return m_FlagIndex; }
		}

		/// <summary>
		/// Members fetched with their object unless asked for: the stored ones.
		/// </summary>
		public virtual bool IsDefaultFetch
		{
			get { return StructuralFeature.IsStoredInObject; }
		}

		/// <summary>
		/// The number of content slots the member uses.
		/// </summary>
		public virtual int GetMemberSlots()
		{
			return 1;
		}

		/// <summary>
		/// Called once all class policies exist, so a member can find the policies of other
		/// classes.
		/// </summary>
		public virtual void Pass2()
		{
		}

		#region Contents and flags

		public Object[] GetObjectContents(CacheLocator locator)
		{
			return Cache.GetObjectContents(locator);
		}

		public Object GetContents(Object[] objectContents)
		{
			return objectContents[MemberContentIndex];
		}

		public Object GetContents(CacheLocator locator)
		{
			return GetContents(GetObjectContents(locator));
		}

		public void SetContents(Object[] objectContents, Object value)
		{
			objectContents[MemberContentIndex] = value;
		}

		public void SetContents(CacheLocator locator, Object value)
		{
			SetContents(GetObjectContents(locator), value);
		}

		public byte GetMemberFlags(Object[] objectContents)
		{
			return ((byte[])objectContents[ClassCachePolicy.FlagsIndex])[FlagIndex];
		}

		public void SetMemberFlags(Object[] objectContents, byte value)
		{
			((byte[])objectContents[ClassCachePolicy.FlagsIndex])[FlagIndex] = value;
		}

		private bool GetFlag(Object[] objectContents, int flag)
		{
			return (GetMemberFlags(objectContents) & flag) != 0;
		}

		private void SetFlag(Object[] objectContents, int flag, bool value)
		{
			if (value)
				SetMemberFlags(objectContents, (byte)(GetMemberFlags(objectContents) | flag));
			else
				SetMemberFlags(objectContents, (byte)(GetMemberFlags(objectContents) & ~flag));
		}

		public bool GetTouched(Object[] objectContents)
		{
			return GetFlag(objectContents, MemberFlags.Touched);
		}

		public void SetTouched(Object[] objectContents, bool value)
		{
			SetFlag(objectContents, MemberFlags.Touched, value);
		}

		public bool GetHasOldValue(Object[] objectContents)
		{
			return GetFlag(objectContents, MemberFlags.HasOldValue);
		}

		protected void SetHasOldValue(Object[] objectContents, bool value)
		{
			SetFlag(objectContents, MemberFlags.HasOldValue, value);
			if (!value)
				SetOldContents(objectContents, 0, null);
		}

		public bool GetMayBeOutOfOrder(Object[] objectContents)
		{
			return GetFlag(objectContents, MemberFlags.MayBeOutOfOrder);
		}

		public void SetMayBeOutOfOrder(Object[] objectContents, bool value)
		{
			SetFlag(objectContents, MemberFlags.MayBeOutOfOrder, value);
		}

		/// <summary>
		/// The old value of the member's first slot; null when none was kept.
		/// </summary>
		public Object GetOldMemberContent(Object[] objectContents)
		{
			return GetOldContents(objectContents, 0);
		}

		protected void SetOldMemberContent(Object[] objectContents, Object value)
		{
			SetOldContents(objectContents, 0, value);
			SetFlag(objectContents, MemberFlags.HasOldValue, true);
		}

		/// <summary>
		/// The old value of the member's slot at offset from MemberContentIndex.
		/// </summary>
		protected Object GetOldContents(Object[] objectContents, int offset)
		{
			Object[] old = (Object[])objectContents[Owner.OldValueIndex];
			if (old == null)
				return null;
			return old[MemberContentIndex + offset];
		}

		protected void SetOldContents(Object[] objectContents, int offset, Object value)
		{
			Object[] old = (Object[])objectContents[Owner.OldValueIndex];
			if (old == null)
			{
				if (value == null)
					return;
				old = new Object[Owner.ContentSize];
				objectContents[Owner.OldValueIndex] = old;
			}
			old[MemberContentIndex + offset] = value;
		}

		#endregion

		#region States

		/// <summary>
		/// Whether the member's value goes to the store: a persistent feature of a persistent
		/// class in a persistent cache.
		/// </summary>
		public bool GetIsPersistent(Object[] objectContents)
		{
			return StructuralFeature.Persistent && Owner.GetPersistent(objectContents);
		}

		public PersistenceState GetPersistenceState(Object[] objectContents)
		{
			return (PersistenceState)(GetMemberFlags(objectContents) & MemberFlags.PersistenceStateMask);
		}

		public void InternalSetPersistenceState(Object[] objectContents, PersistenceState value)
		{
			SetMemberFlags(objectContents, (byte)((GetMemberFlags(objectContents) & ~MemberFlags.PersistenceStateMask) | ((byte)value & MemberFlags.PersistenceStateMask)));
		}

		/// <summary>
		/// Sets the state and makes the object work out its dirtiness again; a member becoming
		/// Modified marks its object dirty.
		/// </summary>
		public void SetPersistenceState(Object[] objectContents, CacheLocator locator, PersistenceState value)
		{
			PersistenceState oldValue = GetPersistenceState(objectContents);
			if (oldValue == value)
				return;
			InternalSetPersistenceState(objectContents, value);
			Owner.SetHasModifedMemberKnown(objectContents, false);
			Owner.SetIsDefaultFetchedKnown(objectContents, false);
			if (value == PersistenceState.Modified)
			{
				if (GetIsPersistent(objectContents))
					Cache.MarkObjectDirty(locator);
			}
			else if (oldValue == PersistenceState.Modified)
			{
				if (value != PersistenceState.Invalid)
					SetHasOldValue(objectContents, false);
				Cache.MarkObjectPossiblyCleaner(locator);
			}
		}

		/// <summary>
		/// The state a member starts in. In a new object a stored member of a persistent object
		/// must still be written (Modified), and other members are known (Current) or never stored
		/// (Transient). In an object read from the store, stored members and the ends of link
		/// objects are not loaded yet (Invalid).
		/// </summary>
		public virtual void InitState(Object[] objectContents, bool persistentInstance, bool isNew)
		{
			bool persistent = persistentInstance && StructuralFeature.Persistent && Owner.UmlClass.Persistent;
			PersistenceState state;
			if (isNew)
			{
				if (!persistent)
					state = PersistenceState.Transient;
				else if (StructuralFeature.IsStoredInObject)
					state = PersistenceState.Modified;
				else
					state = PersistenceState.Current;
			}
			else
			{
				IAssociationEnd end = StructuralFeature as IAssociationEnd;
				if (persistent)
					state = PersistenceState.Invalid;
				else if (end != null && (end.AssociationEndKind == AssociationEndKind.Part || end.AssociationEndKind == AssociationEndKind.Link))
					state = PersistenceState.Invalid;
				else
					state = PersistenceState.Transient;
			}
			InternalSetPersistenceState(objectContents, state);
		}

		/// <summary>
		/// Puts the member's starting value in its slots.
		/// </summary>
		public virtual void Initialize(Object[] objectContents)
		{
			SetContents(objectContents, null);
		}

		/// <summary>
		/// Before the first change of a loaded member, its value is kept as the old (fetched)
		/// value; then the member becomes Modified when it is stored.
		/// </summary>
		protected void PreChange(Object[] objectContents)
		{
			if (!GetHasOldValue(objectContents) && GetPersistenceState(objectContents) == PersistenceState.Current)
				SaveOldValue(objectContents);
		}

		protected virtual void SaveOldValue(Object[] objectContents)
		{
			SetOldMemberContent(objectContents, GetContents(objectContents));
		}

		protected void PostChange(Object[] objectContents, CacheLocator locator)
		{
			if (StructuralFeature.IsStoredInObject && GetIsPersistent(objectContents))
				SetPersistenceState(objectContents, locator, PersistenceState.Modified);
			SetTouched(objectContents, true);
			Owner.SetTouched(objectContents, true);
		}

		/// <summary>
		/// Tells the cache's subscribers that the member of the object changed.
		/// </summary>
		public void ValueChanged(CacheLocator locator)
		{
			Cache.MemberChanged(locator, StructuralFeature);
		}

		#endregion

		#region Values

		public abstract Object GetCurrentValue(CacheLocator locator);

		public abstract void SetCurrentValue(CacheLocator locator, Object value);

		/// <summary>
		/// The kept old value; CacheImpl asks only when GetHasOldValue is true.
		/// </summary>
		public virtual Object GetFetchedValue(CacheLocator locator)
		{
			return GetOldMemberContent(GetObjectContents(locator));
		}

		/// <summary>
		/// A changed member gets the value as its old value; an unchanged one takes it as its
		/// current value and becomes Current.
		/// </summary>
		public virtual void SetFetchedValue(CacheLocator locator, Object value)
		{
			Object[] contents = GetObjectContents(locator);
			if (GetHasOldValue(contents) || GetPersistenceState(contents) == PersistenceState.Modified)
				SetOldMemberContent(contents, value);
			else
			{
				SetCurrentAndFetchedValue(value, locator);
			}
		}

		/// <summary>
		/// Sets the value as read from the store: no old value is kept and the member is Current
		/// (Transient stays Transient).
		/// </summary>
		public virtual void SetCurrentAndFetchedValue(Object value, CacheLocator locator)
		{
			Object[] contents = GetObjectContents(locator);
			bool changed = !Object.Equals(GetContents(contents), value);
			SetContents(contents, value);
			SetHasOldValue(contents, false);
			if (GetPersistenceState(contents) != PersistenceState.Transient)
				SetPersistenceState(contents, locator, PersistenceState.Current);
			if (changed)
				ValueChanged(locator);
		}

		#endregion

		#region Serialization

		public virtual void DoSerialize(CacheLocator locator, Stream target, EcoSpaceSerializationConfig config)
		{
			BinaryWriter writer = new BinaryWriter(target);
			Object[] contents = GetObjectContents(locator);
			writer.Write(GetMemberFlags(contents));
			WriteValue(target, GetContents(contents));
			if (GetHasOldValue(contents))
				WriteValue(target, GetOldMemberContent(contents));
		}

		public virtual void DoDeserialize(CacheLocator locator, Stream source)
		{
			BinaryReader reader = new BinaryReader(source);
			Object[] contents = GetObjectContents(locator);
			SetMemberFlags(contents, reader.ReadByte());
			SetContents(contents, ReadValue(source));
			if (GetHasOldValue(contents))
				SetOldMemberContent(contents, ReadValue(source));
		}

		/// <summary>
		/// Writes a null flag, then the value in binary serialization.
		/// </summary>
		protected static void WriteValue(Stream target, Object value)
		{
			BinaryWriter writer = new BinaryWriter(target);
			writer.Write(value != null);
			if (value != null)
				new BinaryFormatter().Serialize(target, value);
		}

		protected static Object ReadValue(Stream source)
		{
			BinaryReader reader = new BinaryReader(source);
			if (!reader.ReadBoolean())
				return null;
			return new BinaryFormatter().Deserialize(source);
		}

		#endregion
	}
}
