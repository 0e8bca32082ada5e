using System;
using System.Collections;
using System.Collections.Generic;

using Eco.Cache;
using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.DefaultImpl
{
	/// <summary>
	/// Puts values read from a storage, or pushed in through the cache content service, into the
	/// cache. A stored object takes them as its current and fetched values, and its members become
	/// current; a member that the local client has modified keeps its value, and when the storage's
	/// value differs from the one it was fetched with, the difference is recorded in the change
	/// handler. A new object, which the storage does not have yet, takes them as current values, so
	/// that they are saved with it.
	/// </summary>
	public class FetchedBlockHandler : EcoSpacePart, IFetchHandler
	{
		private ICache m_Cache;
		private IChangeHandler m_ChangeHandler;

		public FetchedBlockHandler()
		{
		}

		public ICache Cache
		{
			get { return m_Cache; }
			set { m_Cache = value; }
		}

		public IChangeHandler ChangeHandler
		{
			get { return m_ChangeHandler; }
			set { m_ChangeHandler = value; }
		}

		protected override void DoActivate()
		{
			EnsurePropertySet(Cache, "Cache");
			EnsurePropertySet(ChangeHandler, "ChangeHandler");
		}

		#region IFetchHandler Members

		public void ApplyAttributeValue(Locator locator, IAttribute attribute, object value)
		{
			EnsureActive();
			CheckMember(locator, attribute);
			ApplyValue(locator, attribute, value, -1);
		}

		public void ApplySinglelink(Locator locator, IAssociationEnd assocEnd, Locator value, int orderNo)
		{
			EnsureActive();
			CheckMember(locator, assocEnd);
			if (!assocEnd.Multiplicity.IsSingle)
				throw new ArgumentException(string.Format("{0}.{1} is not a single link", assocEnd.Owner.Name, assocEnd.Name), "assocEnd");
			ApplyValue(locator, assocEnd, value, orderNo);
		}

		/// <summary>
		/// The cache keeps a multi-link as the single ends that point at its owner, so the list is
		/// applied to those: each object of the list gets the owner, with its position when the
		/// link is ordered, and an object that the list no longer holds loses it.
		/// </summary>
		public void ApplyMultilink(Locator locator, IAssociationEnd assocEnd, IList<Locator> values)
		{
			EnsureActive();
			CheckMember(locator, assocEnd);
			IAssociationEnd opposite = assocEnd.OppositeEnd;
			if (opposite == null || !opposite.Multiplicity.IsSingle)
				throw new InvalidOperationException(Eco.Handles.HandlesStringRes.sMultiLinksNotModifiableInICache);
			bool ordered = assocEnd.Ordering == OrderingKind.Ordered;

			List<Locator> newValues = new List<Locator>();
			foreach (Locator value in values)
			{
				if (value == null)
					throw new ArgumentException(string.Format("{0}.{1}: the list holds null", assocEnd.Owner.Name, assocEnd.Name), "values");
				if (!newValues.Contains(value))
					newValues.Add(value);
			}

			IEnumerable current = Cache.GetCurrentValue(locator, assocEnd) as IEnumerable;
			if (current != null)
			{
				List<Locator> dropped = new List<Locator>();
				foreach (object o in current)
				{
					Locator old = o as Locator;
					if (old != null && !newValues.Contains(old))
						dropped.Add(old);
				}
				foreach (Locator old in dropped)
					ApplyValue(old, opposite, null, -1);
			}
			for (int i = 0; i < newValues.Count; i++)
				ApplyValue(newValues[i], opposite, locator, ordered ? i : -1);
			if (IsStored(locator))
				Cache.SetMemberPersistenceState(locator, assocEnd, PersistenceState.Current);
		}

		/// <summary>
		/// Each pair is a link object and the object it links the owner to; the link object's two
		/// ends are set, and the cache derives the owner's link from them.
		/// </summary>
		public void ApplyIndirectMultilink(Locator locator, IAssociationEnd assocEnd, IList<LocatorPair> values)
		{
			EnsureActive();
			CheckMember(locator, assocEnd);
			foreach (LocatorPair pair in values)
				ApplyLinkObject(locator, assocEnd, pair, -1);
			if (IsStored(locator))
				Cache.SetMemberPersistenceState(locator, assocEnd, PersistenceState.Current);
		}

		public void ApplyIndirectSinglelink(Locator locator, IAssociationEnd assocEnd, LocatorPair value)
		{
			EnsureActive();
			CheckMember(locator, assocEnd);
			if (value != null && value.Locator1 != null)
				ApplyLinkObject(locator, assocEnd, value, -1);
			if (IsStored(locator))
				Cache.SetMemberPersistenceState(locator, assocEnd, PersistenceState.Current);
		}

		/// <summary>
		/// Applies each object of the block. An object the storage has deleted is recorded as a
		/// deletion for the application to take; any other object is made existing, takes the
		/// block's timestamp, and each assigned member is applied by its kind.
		/// </summary>
		public void ApplyDataBlock(Datablock block)
		{
			EnsureActive();
			if (block == null)
				return;
			foreach (ObjectContents oc in block)
			{
				Locator locator = Cache.GetEnsuredLocatorById(oc.ObjectId);
				if (oc.ExistenceState == Eco.DataRepresentation.ExistenceState.Deleted)
				{
					if (Cache.GetExistenceState(locator) == Eco.Cache.ExistenceState.Existing)
						ChangeHandler.AddObjectDeleted(locator);
					continue;
				}
				if (Cache.GetExistenceState(locator) == Eco.Cache.ExistenceState.NonExisting)
				{
					Cache.SetExistenceState(locator, Eco.Cache.ExistenceState.Existing);
					Cache.SetPersistenceState(locator, PersistenceState.Current);
				}
				if (oc.Timestamp != -1)
					Cache.SetTimestamp(locator, oc.Timestamp);

				IStructuralFeatureCollection features = Cache.GetUmlClass(locator).AllStructuralFeatures;
				for (int i = 0; i < features.Count; i++)
				{
					if (!oc.IsMemberAssigned(i))
						continue;
					IStructuralFeature feature = features[i];
					object value = oc.GetMember(i);
					if (feature.FeatureType == FeatureType.Attribute)
						ApplyAttributeValue(locator, (IAttribute)feature, value);
					else if (value is SingleAssociationEnd)
					{
						SingleAssociationEnd sae = (SingleAssociationEnd)value;
						ApplySinglelink(locator, (IAssociationEnd)feature, sae.Id == null ? null : Cache.GetEnsuredLocatorById(sae.Id), sae.OrderNo);
					}
					else if (value is MultiAssociationEnd)
						ApplyMultilink(locator, (IAssociationEnd)feature, LocatorsForIds(((MultiAssociationEnd)value).List));
					else if (value is IndirectMultiAssociationEnd)
					{
						// The link objects come with their own contents and set the link through
						// their ends; here the objects linked to are made known to the cache.
						LocatorsForIds(((IndirectMultiAssociationEnd)value).List1);
						if (IsStored(locator))
							Cache.SetMemberPersistenceState(locator, feature, PersistenceState.Current);
					}
					else if (value == null && feature.Multiplicity.IsSingle)
						ApplySinglelink(locator, (IAssociationEnd)feature, null, -1);
				}
			}
		}

		#endregion

		private List<Locator> LocatorsForIds(ObjectIdList ids)
		{
			List<Locator> result = new List<Locator>();
			if (ids != null)
				foreach (ObjectId id in ids)
					result.Add(Cache.GetEnsuredLocatorById(id));
			return result;
		}

		/// <summary>
		/// The link object's end pointing at the owner gets the owner, and its end pointing away
		/// gets the object linked to.
		/// </summary>
		private void ApplyLinkObject(Locator locator, IAssociationEnd assocEnd, LocatorPair pair, int orderNo)
		{
			IAssociationEnd toOwner = assocEnd.AssociationClassEndPointingHere;
			IAssociationEnd toTarget = assocEnd.AssociationClassEndPointingAway;
			if (toOwner == null || toTarget == null)
				throw new ArgumentException(string.Format("{0}.{1} is not a link through an association class", assocEnd.Owner.Name, assocEnd.Name), "assocEnd");
			if (pair.Locator1 == null)
				throw new ArgumentException(string.Format("{0}.{1}: a link object is null", assocEnd.Owner.Name, assocEnd.Name));
			ApplyValue(pair.Locator1, toOwner, locator, orderNo);
			ApplyValue(pair.Locator1, toTarget, pair.Locator2, -1);
		}

		/// <summary>
		/// True for an object that the storage holds: neither new nor transient.
		/// </summary>
		private bool IsStored(Locator locator)
		{
			PersistenceState state = Cache.GetPersistenceState(locator);
			return state != PersistenceState.New && state != PersistenceState.Transient;
		}

		private void ApplyValue(Locator locator, IStructuralFeature feature, object value, int orderNo)
		{
			if (!IsStored(locator))
			{
				Cache.SetCurrentValue(locator, feature, value);
				if (orderNo != -1)
					Cache.SetCurrentOrderNo(locator, feature, orderNo);
				return;
			}
			if (Cache.GetMemberPersistenceState(locator, feature) == PersistenceState.Modified)
			{
				// The local change stands; the application learns that the storage moved on.
				if (!object.Equals(Cache.GetFetchedValue(locator, feature), value))
					ChangeHandler.AddMemberChanged(locator, feature);
				return;
			}
			Cache.SetCurrentAndFetchedValue(locator, feature, value);
			if (orderNo != -1)
				Cache.SetCurrentAndFetchedOrderNo(locator, feature, orderNo);
			Cache.SetMemberPersistenceState(locator, feature, PersistenceState.Current);
		}

		private void CheckMember(Locator locator, IStructuralFeature feature)
		{
			if (locator == null)
				throw new ArgumentNullException("locator");
			if (feature == null)
				throw new ArgumentNullException("feature");
			if (!Cache.Contains(locator))
				throw new ArgumentException("The object is not in this cache", "locator");
			IClass c = Cache.GetUmlClass(locator);
			if (!c.IsA(feature.Owner))
				throw new ArgumentException(string.Format("{0} is not a member of {1}", feature.Name, c.Name), "feature");
		}
	}
}
