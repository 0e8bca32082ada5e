namespace Eco.Framework.Impl
{
	using System;
	using System.IO;
	using Eco.Cache;
	using Eco.UmlRt;

	/// <summary>
	/// Keeps an association end. The two ends of an association are kept in step: a change of
	/// one end is passed to the policy of the opposite end through IOtherEndController, which
	/// changes the objects at the other side without passing the change back.
	/// </summary>
	public abstract class AssociationEndCachePolicy : MemberCachePolicy, IOtherEndController
	{
		private AssociationEndCachePolicy m_OppositePolicy;

		protected AssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex)
			: base(owner, associationEnd, memberContentIndex, flagIndex)
		{
		}

		public IAssociationEnd AssociationEnd
		{
			get { return (IAssociationEnd)StructuralFeature; }
		}

		/// <summary>
		/// The policy of the opposite end, null when the end has none; found in Pass2.
		/// </summary>
		public AssociationEndCachePolicy OppositePolicy
		{
			get { return m_OppositePolicy; }
		}

		public override void Pass2()
		{
			IAssociationEnd opposite = AssociationEnd.OppositeEnd;
			if (opposite != null && !opposite.IsDerived && opposite.Owner is IClass)
				m_OppositePolicy = Cache.GetClassPolicy((IClass)opposite.Owner).GetMemberPolicy(opposite) as AssociationEndCachePolicy;
		}

		/// <summary>
		/// A link that is not stored in the object is rebuilt from the ends that store it, so only
		/// its flag byte is written.
		/// </summary>
		protected void SerializeNonEmbeddedLink(CacheLocator locator, Stream target, EcoSpaceSerializationConfig config)
		{
			BinaryWriter writer = new BinaryWriter(target);
			writer.Write(GetMemberFlags(GetObjectContents(locator)));
		}

		#region IOtherEndController Members

		public abstract void LinkTo_Current(CacheLocator NewLocator, CacheLocator OwningObject);

		public abstract void Unlink_Current(CacheLocator OldLocator, CacheLocator OwningObject);

		public abstract void LinkTo_fetched(CacheLocator NewLocator, CacheLocator OwningObject);

		public abstract void Unlink_fetched(CacheLocator OldLocator, CacheLocator OwningObject);

		public void LinkTo_CurrentAndFetched(CacheLocator NewLocator, CacheLocator OwningObject)
		{
			LinkTo_Current(NewLocator, OwningObject);
			LinkTo_fetched(NewLocator, OwningObject);
		}

		public void Unlink_CurrentAndFetched(CacheLocator OldLocator, CacheLocator OwningObject)
		{
			Unlink_Current(OldLocator, OwningObject);
			Unlink_fetched(OldLocator, OwningObject);
		}

		#endregion
	}
}
