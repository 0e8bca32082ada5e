/*
 * Lays out and manages the object array that the cache keeps for each instance of one model class.
 * The constructor gives each non-derived structural feature a range of content slots and one flag
 * byte, builds a member policy for it, and fixes the overall size; CreateContent then allocates
 * and initializes arrays in that layout. Object-level state lives in the byte array at slot 0:
 * persistence state, existence state, a byte of cached flag bits, then one byte per member. The
 * state setters notify the owning cache of changes, the dirty and default-fetched checks cache
 * their answers in flag bits, and serialization writes the object header before each member's own
 * data.
 */
namespace Eco.Framework.Impl
{
	using System;
	using Eco.Cache;
	using Eco.DataRepresentation;
	using ExistenceState = Eco.Cache.ExistenceState;
	using Eco.Handles;
	using Eco.ObjectImplementation;
	using Eco.UmlRt;
	using System.IO;

	public class ClassCachePolicy
	{
		public const int FlagsIndex=0;
		public const int MembersOffset=1;

		/// <summary>
		/// Indexed by the feature's position in AllStructuralFeatures. Derived features keep a null
		/// entry, which is why every loop here skips nulls.
		/// </summary>
		private readonly MemberCachePolicy[] m_Members;

		private MemberCachePolicy[] Members
		{get{return m_Members;}}

		private readonly CacheImpl m_Owner;
		private readonly IClass m_UmlClass;
		
		public IClass UmlClass
		{get{return m_UmlClass;}}
			
		public CacheImpl Owner
		{get{return m_Owner;}}

		/// <summary>
		/// -1 when the class does not use version-based optimistic locking; otherwise it is the
		/// slot after the last member.
		/// </summary>
		private readonly int m_VersionIndex;

		private readonly int m_ContentSize;

		/// <summary>
		/// Always equal to MembersOffset, the slot after the flags array, and reserved before any
		/// member slot.
		/// </summary>
		private readonly int m_OldValueIndex;

		private readonly int m_FlagsSize;

		public int VersionIndex
		{get{return m_VersionIndex;}}
			
		public int ContentSize
		{get{return m_ContentSize;}}
		
		public int FlagsSize
		{get{return m_FlagsSize;}}

		public int OldValueIndex
		{get{return m_OldValueIndex;}}
		
		/// <summary>
		/// One shared boxed -1, used to fill the version slot of new arrays without boxing each
		/// time.
		/// </summary>
		private static readonly Object s_BoxedMinusOne=(Object)(-1);

		public static Object BoxedMinusOne
		{
			get {return ClassCachePolicy.s_BoxedMinusOne;}
		}

		/// <summary>
		/// Bits of the byte at ObjectFlagsIndex. Each Known bit records that the matching value bit
		/// has been computed.
		/// </summary>
		private static class ObjectFlags
		{
			public const int PersistenceStateMask = 0x03;

			public const int Touched =				0x04;
			public const int IsDefaultFetched =		0x08;
			public const int IsDefaultFetchedKnown=	0x10;
			public const int HasModifedMember =		0x20;
			public const int HasModifedMemberKnown=	0x40;
		}
		/// <summary>
		/// Positions inside the flags byte array: persistence state, existence state and the object
		/// flag bits. Member flag bytes start at FlagsOffset.
		/// </summary>
		public const int ObjectPersistenceStateIndex=0;
		public const int ObjectExistenceStateIndex=1;
		public const int ObjectFlagsIndex=2;
		public const int FlagsOffset = 3;

		public Object[] CreateContent(CacheLocator locator, bool isNew, bool persistentInstance)
		{
			return CreateContent(locator, isNew, persistentInstance, null);
		}

		/// <summary>
		/// Stores the array on the locator before any member is initialized. A new object starts as
		/// Created and Current. A fetched one is set to Existing and Invalid while its members
		/// initialize, then moved to Current. An abstract class can be instantiated only when a
		/// loopback is supplied.
		/// </summary>
		public Object[] CreateContent(CacheLocator locator, bool isNew, bool persistentInstance, ILoopBack loopback)
		{
			if(UmlClass.IsAbstract && loopback==null)
				throw new InvalidOperationException(HandlesStringRes.sCantInstansiateAbstract(UmlClass.Name));
			Object[] result=new Object[ContentSize];
			locator.Contents=result;
			result[FlagsIndex]=new byte[FlagsSize];
			if (isNew)
			{
				InternalSetExistenceState(result, ExistenceState.Created);
				InternalSetPersistenceState(result, PersistenceState.Current);
			}
			else
			{
				InternalSetExistenceState(result, ExistenceState.Existing);
				InternalSetPersistenceState(result, PersistenceState.Invalid);
			}
			foreach (MemberCachePolicy m in Members)
				if (m != null)
				{
					m.InitState(result, persistentInstance, isNew);
					m.Initialize(result);
				}

			// A -1 version is also what GetVersion returns for classes that have no version slot.
			if (VersionIndex!=-1)
				result[VersionIndex]=s_BoxedMinusOne;

			// Existence is already Existing here, so SetExistenceState returns without notifying
			// the owner. The move from Invalid to Current enters neither Modified branch of
			// SetPersistenceState.
			if(!isNew)
			{
				SetExistenceState(result, locator, ExistenceState.Existing);
				SetPersistenceState(result, locator, PersistenceState.Current);
			}
				
			return result;
		}

		private static void InitMemberPersistenceState(bool isNew, Object[] result, MemberCachePolicy m)
		{
			if (isNew)
			{
				if (m.GetIsPersistent(result))
					m.InternalSetPersistenceState(result, PersistenceState.Modified);
				else
					m.InternalSetPersistenceState(result, PersistenceState.Transient);
			}
			else
			{
				IAssociationEnd end=m.StructuralFeature as IAssociationEnd;
				if (m.GetIsPersistent(result))
					m.InternalSetPersistenceState(result, PersistenceState.Invalid);
				else if (m.StructuralFeature.FeatureType==FeatureType.AssociationEnd
					&& (end.AssociationEndKind==AssociationEndKind.Part || end.AssociationEndKind==AssociationEndKind.Link))
					m.InternalSetPersistenceState(result, PersistenceState.Invalid);
				else 
					m.InternalSetPersistenceState(result, PersistenceState.Transient);
			}
		}

		/// <summary>
		/// Writes a presence flag, then, if contents exist, the object flag byte, the persistence
		/// and existence states as bytes, the version as an int (-1 without a version slot), and
		/// each member's data. DoDeserialize reads them back in the same order.
		/// </summary>
		public void DoSerialize(CacheLocator locator, Stream target, EcoSpaceSerializationConfig config)
		{
			BinaryWriter writer=new BinaryWriter(target);

			Object[] content=locator.Contents;
			bool hasContent=content!=null;
			writer.Write(hasContent);
			if (hasContent)
			{
				writer.Write(GetObjectFlags(content));
				writer.Write((byte)GetPersistenceState(content));
				writer.Write((byte)GetExistenceState(content));
				writer.Write(GetVersion(content));
				foreach (MemberCachePolicy m in Members)
					if (m != null)
					{
						m.DoSerialize(locator, target, config);
					}
			}
		}

		/// <summary>
		/// The bytes go straight into the flags array without raising state-change notifications.
		/// The version read from the stream is dropped when the class has no version slot.
		/// </summary>
		public void DoDeserialize(CacheLocator locator, Stream source)
		{
			BinaryReader reader=new BinaryReader(source);
			bool hasContent=reader.ReadBoolean();
			if (hasContent)
			{
				Object[] content=Owner.GetObjectContents(locator);

				byte[] flags=(byte[])content[FlagsIndex];
				flags[ObjectFlagsIndex]=reader.ReadByte();
				flags[ObjectPersistenceStateIndex]=reader.ReadByte();
				flags[ObjectExistenceStateIndex]=reader.ReadByte();

				SetVersion(content, reader.ReadInt32());

				
				// Members must be read in the same order, and with the same member set, as when
				// written; otherwise the stream falls out of step.
				foreach (MemberCachePolicy m in Members)
					if (m != null)
						m.DoDeserialize(locator, source);
			}
		}

		/// <summary>
		/// Modified counts as dirty at once, and any existence other than Existing counts as clean.
		/// Otherwise the answer comes from the has-modified-member bit, computed on first need and
		/// kept until the Known bit is cleared.
		/// </summary>
		public bool GetDirty(Object[] objectContents)
		{
			if(GetPersistenceState(objectContents)==PersistenceState.Modified)
				return true;
			if(GetExistenceState(objectContents)!=ExistenceState.Existing)
				return false;
			if(!GetHasModifedMemberKnown(objectContents))
				CalculateMemberModified(objectContents);
			return GetHasModifedMember(objectContents);
		}

		/// <summary>
		/// Uses the same caching scheme: the answer is computed once and reused while
		/// IsDefaultFetchedKnown stays set.
		/// </summary>
		public bool GetDefaultFetched(Object[] objectContents)
		{
			if(!GetIsDefaultFetchedKnown(objectContents))
				CalculateDefaultFetched(objectContents);
			return GetIsDefaultFetched(objectContents);
		}

		/// <summary>
		/// Marks the result known before scanning. A non-persistent object always reports no
		/// modified member, and the scan stops at the first member in Modified state.
		/// </summary>
		private void CalculateMemberModified(Object[] objectContents)
		{
			SetHasModifedMemberKnown(objectContents, true);
			SetHasModifedMember(objectContents, false);
			if(!GetPersistent(objectContents))
				return;
			foreach (MemberCachePolicy member in Members)
				if (member!=null && member.GetPersistenceState(objectContents)==PersistenceState.Modified)
				{
					SetHasModifedMember(objectContents, true);
					return;
				}
		}

		/// <summary>
		/// Starts from true. A non-persistent object stays true; otherwise the first default-fetch
		/// member still Invalid turns it false.
		/// </summary>
		private void CalculateDefaultFetched(Object[] objectContents)
		{
			SetIsDefaultFetchedKnown(objectContents, true);
			SetIsDefaultFetched(objectContents, true);
			if(!GetPersistent(objectContents))
				return;
			foreach (MemberCachePolicy member in Members)
				if(member!=null && member.IsDefaultFetch && 
					member.GetPersistenceState(objectContents)==PersistenceState.Invalid)
				{
					SetIsDefaultFetched(objectContents, false);
					return;
				}	
		}

		/// <summary>
		/// The slot holds a boxed int, so it must hold a value whenever VersionIndex is set;
		/// CreateContent fills it for that reason.
		/// </summary>
		public int GetVersion(Object[] objectContents)
		{
			if(VersionIndex!=-1)
				return (int)objectContents[VersionIndex];
			else
				return -1;
		}

		public void SetVersion(Object[] objectContents, int value)
		{
			if(VersionIndex!=-1)
				objectContents[VersionIndex]=value;
		}

		/// <summary>
		/// Does nothing when the value is unchanged. The owner is told only while the persistence
		/// state is not Invalid.
		/// </summary>
		public void SetExistenceState(Object[] objectContents, CacheLocator locator, ExistenceState value)
		{
			if(value==GetExistenceState(objectContents))
				return;
			InternalSetExistenceState(objectContents, value);
			if (GetPersistenceState(objectContents)!=PersistenceState.Invalid)
				Owner.OnExistenceChanged(locator);
		}

		/// <summary>
		/// Entering Modified marks the object dirty with the owner, but only for a persistent class
		/// in a persistent cache. Leaving Modified for any other state asks the owner to recheck
		/// the object as possibly clean.
		/// </summary>
		public void SetPersistenceState(Object[] objectContents, CacheLocator locator, PersistenceState value)
		{
			PersistenceState oldValue=GetPersistenceState(objectContents);
			if (value==oldValue)
				return;
			InternalSetPersistenceState(objectContents, value);
			if (value==PersistenceState.Modified)
			{
				if (GetPersistent(objectContents))
					Owner.MarkObjectDirty(locator);
			}
			else if (oldValue==PersistenceState.Modified)
			{
				Owner.MarkObjectPossiblyCleaner(locator);
			}
		}

		/// <summary>
		/// Member touched flags are cleared only together with a set object flag. If the object
		/// flag is already clear, the members are left as they are.
		/// </summary>
		public void ClearTouched(Object[] objectContents)
		{
			if(GetTouched(objectContents))
			{
				SetTouched(objectContents, false);
				foreach(MemberCachePolicy member in Members)
					if(member!=null)
						member.SetTouched(objectContents, false);
			}
		}

		/// <summary>
		/// Example for a class with two non-derived attributes that take one slot each, plus
		/// version locking: slot 0 holds flags, slot 1 the old value, members sit at 2 and 3, and
		/// the version at 4, giving a ContentSize of 5. The flags array has 5 bytes, with member
		/// flag bytes at 3 and 4.
		/// </summary>
		public ClassCachePolicy(IClass class_, CacheImpl owner)
		{
			m_Owner=owner;
			m_UmlClass=class_;

			// Sized by all features, derived ones included, so GetMemberPolicy can index by
			// IndexInAllStructuralFeatures.
			m_Members=new MemberCachePolicy[class_.AllStructuralFeatures.Count];
			m_ContentSize=MembersOffset;
			m_OldValueIndex=m_ContentSize;
			m_ContentSize++;
			m_FlagsSize=ClassCachePolicy.FlagsOffset;

			for(int i=0;i<class_.AllStructuralFeatures.Count;i++)
			{
				IStructuralFeature member=class_.AllStructuralFeatures[i];
				if(member.IsDerived)
					Members[i]=null;
				else
				{
					int memberContentIndex=m_ContentSize;
					int flagIndex=m_FlagsSize;
					MemberCachePolicy memberPolicy;
					if (member.FeatureType==FeatureType.Attribute)
					{
						if (member.Type_.ObjectType.IsArray)
							memberPolicy=new AttributeCachePolicy(this, (IAttribute)member, memberContentIndex, flagIndex);
						else
							memberPolicy=new AttributeCachePolicy(this, (IAttribute)member, memberContentIndex, flagIndex);
					}
					else
					{
						IAssociationEnd associationEnd=(IAssociationEnd)member;
						// Single ends choose a policy by kind in this order: Part, then Link, then
						// ends reached through an association class, else a direct end. Multi ends
						// use the same order without the Part case.
						if(associationEnd.Multiplicity.IsSingle)
						{
							if(associationEnd.AssociationEndKind==AssociationEndKind.Part)
								memberPolicy=new InnerAssociationEndCachePolicy(this, associationEnd, memberContentIndex, flagIndex);
							else if(associationEnd.AssociationEndKind==AssociationEndKind.Link)
								memberPolicy=new LinkObjectSingleAssociationEndCachePolicy(this, associationEnd, memberContentIndex, flagIndex);
							else if(associationEnd.AssociationClassEndPointingHere!=null)
								memberPolicy=new IndirectSingleAssociationEndCachePolicy(this, associationEnd, memberContentIndex, flagIndex);
							else
								memberPolicy=new DirectSingleAssociationEndCachePolicy(this, associationEnd, memberContentIndex, flagIndex);
						}
						else
						{
							if(associationEnd.AssociationEndKind==AssociationEndKind.Link)
								memberPolicy=new LinkObjectMultiAssociationEndCachePolicy(this, associationEnd, memberContentIndex, flagIndex);
							else if(associationEnd.AssociationClassEndPointingHere!=null)
								memberPolicy=new IndirectMultiAssociationEndCachePolicy(this, associationEnd, memberContentIndex, flagIndex);
							else
								memberPolicy=new DirectMultiAssociationEndCachePolicy(this, associationEnd, memberContentIndex, flagIndex);
						}
					}
					Members[i]=memberPolicy;
					// Each member reports how many content slots it takes, and the next member
					// starts after them. Each member always gets exactly one flag byte.
					m_ContentSize+=memberPolicy.GetMemberSlots();
					m_FlagsSize++;
				}
			}

			//Version
			if(class_.OptimisticLockingMode==OptimisticLockingMode.Version) // optimistic version
			{
				// Placed after all member slots, so it is the last entry of the array.
				m_VersionIndex=m_ContentSize;
				m_ContentSize++;
			}
			else
				m_VersionIndex=-1;
		}
		
		public PersistenceState GetPersistenceState(Object[] objectContents)
		{
			return (PersistenceState)((byte[])objectContents[FlagsIndex])[ObjectPersistenceStateIndex];
		}

		private byte GetObjectFlags(Object[] objectContents)
		{
			return ((byte[])objectContents[FlagsIndex])[ObjectFlagsIndex];
		}

		public ExistenceState GetExistenceState(Object[] objectContents)
		{ 
			return (ExistenceState)((byte[])objectContents[FlagsIndex])[ObjectExistenceStateIndex];
		}

		private void InternalSetPersistenceState(Object[] objectContents, PersistenceState value)
		{
			((byte[])objectContents[FlagsIndex])[ObjectPersistenceStateIndex]=(byte)value;
		}

		private void SetObjectFlags(Object[] objectContents, byte value)
		{
			((byte[])objectContents[FlagsIndex])[ObjectFlagsIndex]=value;
		}

		private void InternalSetExistenceState(Object[] objectContents, ExistenceState value)
		{
			((byte[])objectContents[FlagsIndex])[ObjectExistenceStateIndex]=(byte)value;
		}

		private bool GetHasModifedMemberKnown(Object[] objectContents)
		{
			return ((GetObjectFlags(objectContents) & (byte)ObjectFlags.HasModifedMemberKnown)!=0);
		}	

		public bool GetIsDefaultFetchedKnown(Object[] objectContents)
		{
			return ((GetObjectFlags(objectContents) & (byte)ObjectFlags.IsDefaultFetchedKnown)!=0);
		}

		public void SetTouched(Object[] objectContents, bool value)
		{
			if(value)
				SetObjectFlags(objectContents, (byte)(GetObjectFlags(objectContents) | (byte)ObjectFlags.Touched));
			else
				SetObjectFlags(objectContents, (byte)(GetObjectFlags(objectContents) & ~(byte)ObjectFlags.Touched));
		}

		public void SetHasModifedMember(Object[] objectContents, bool value)
		{
			if(value)
				SetObjectFlags(objectContents, (byte)(GetObjectFlags(objectContents) | (byte)ObjectFlags.HasModifedMember));
			else
				SetObjectFlags(objectContents, (byte)(GetObjectFlags(objectContents) & ~(byte)ObjectFlags.HasModifedMember));
		}

		public void SetIsDefaultFetched(Object[] objectContents, bool value)
		{
			if(value)
				SetObjectFlags(objectContents, (byte)(GetObjectFlags(objectContents) | (byte)ObjectFlags.IsDefaultFetched));
			else
				SetObjectFlags(objectContents, (byte)(GetObjectFlags(objectContents) & ~(byte)ObjectFlags.IsDefaultFetched));
		}

		public void SetHasModifedMemberKnown(Object[] objectContents, bool value)
		{
			if(value)
				SetObjectFlags(objectContents, (byte)(GetObjectFlags(objectContents) | (byte)ObjectFlags.HasModifedMemberKnown));
			else
				SetObjectFlags(objectContents, (byte)(GetObjectFlags(objectContents) & ~(byte)ObjectFlags.HasModifedMemberKnown));
		}

		public void SetIsDefaultFetchedKnown(Object[] objectContents, bool value)
		{
			if(value)
				SetObjectFlags(objectContents, (byte)(GetObjectFlags(objectContents) | (byte)ObjectFlags.IsDefaultFetchedKnown));
			else
				SetObjectFlags(objectContents, (byte)(GetObjectFlags(objectContents) & ~(byte)ObjectFlags.IsDefaultFetchedKnown));
		}

		/// <summary>
		/// Ignores the contents argument; the answer depends only on the class and the owning
		/// cache.
		/// </summary>
		public bool GetPersistent(Object[] objectContents)
		{
			return UmlClass.Persistent && Owner.Persistent;
		}

		public bool GetTouched(Object[] objectContents)
		{
			return ((GetObjectFlags(objectContents) & (byte)ObjectFlags.Touched)!=0);
		}

		public bool GetHasModifedMember(Object[] objectContents)
		{
			return ((GetObjectFlags(objectContents) & (byte)ObjectFlags.HasModifedMember)!=0);
		}

		public bool GetIsDefaultFetched(Object[] objectContents)
		{
			return ((GetObjectFlags(objectContents) & (byte)ObjectFlags.IsDefaultFetched)!=0);
		}

		/// <summary>
		/// Forwards a second setup pass to every non-derived member policy.
		/// </summary>
		public void Pass2()
		{
			foreach (MemberCachePolicy m in m_Members)
				if (m!=null)
					m.Pass2();
		}

		/// <summary>
		/// Returns null for a derived feature, since no policy is built for those.
		/// </summary>
		public MemberCachePolicy GetMemberPolicy(IStructuralFeature member)
		{
			return Members[member.IndexInAllStructuralFeatures];
		}
	}
}
