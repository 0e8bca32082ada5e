using System.Collections.Generic;
using System.IO;

using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.FrameworkImpl.LockRegions;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.OptimisticLocking
{
	/// <summary>
	/// Builds the precondition of an update under optimistic locking. An object of a class locked
	/// by version is checked by its timestamp. For an object locked by block, the fetched values of
	/// its changed members are checked, and with them every member of the lock regions those
	/// members belong to (all its regions when it is deleted), so that an update is refused when
	/// another client changed what the change rested on. New objects have nothing stored to check.
	/// </summary>
	public class OptimisticLockHandler : EcoSpacePartWithTypeSystem, IOptimisticLockHandler
	{
		private IPersistenceHandler m_PersistenceHandler;
		private ICache m_Cache;
		private IRegionFactory m_RegionFactory;
		private IObjectRepresentationProvider m_ObjectRepresentationProvider;

		public OptimisticLockHandler(IEcoTypeSystem typeSystem)
			: base(typeSystem)
		{
		}

		public IPersistenceHandler PersistenceHandler
		{
			get { return m_PersistenceHandler; }
			set { m_PersistenceHandler = value; }
		}

		public ICache Cache
		{
			get { return m_Cache; }
			set { m_Cache = value; }
		}

		/// <summary>
		/// The lock regions of objects; without one, only the changed members themselves are
		/// checked.
		/// </summary>
		public IRegionFactory RegionFactory
		{
			get { return m_RegionFactory; }
			set { m_RegionFactory = value; }
		}

		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get { return m_ObjectRepresentationProvider; }
			set { m_ObjectRepresentationProvider = value; }
		}

		protected override void DoActivate()
		{
			EnsurePropertySet(Cache, "Cache");
			EnsurePropertySet(PersistenceHandler, "PersistenceHandler");
		}

		/// <summary>
		/// The handler keeps no state of its own between updates, so nothing is written.
		/// </summary>
		protected override void DoSerialize(Stream target, EcoSpaceSerializationConfig config)
		{
		}

		public OptimisticLockingPrecondition CreatePrecondition(ICollection<Locator> locators)
		{
			EnsureActive();
			OptimisticLockingPrecondition precondition = new OptimisticLockingPrecondition();
			Dictionary<TRegionElement, TRegionElement> elements = new Dictionary<TRegionElement, TRegionElement>();
			foreach (Locator locator in locators)
			{
				if (locator == null || !IsStored(locator))
					continue;
				IClass c = Cache.GetUmlClass(locator);
				if (c.OptimisticLockingMode == OptimisticLockingMode.Version)
				{
					ObjectContents oc = EnsuredContents(precondition, locator);
					oc.Timestamp = Cache.GetTimestamp(locator);
					continue;
				}

				bool deleted = Cache.GetExistenceState(locator) == Eco.Cache.ExistenceState.Deleted;
				if (deleted)
				{
					EnsuredContents(precondition, locator);
					if (RegionFactory != null)
						foreach (ILockRegion region in RegionFactory.GetRegionsForObject(locator))
							AddRegion(region, elements);
				}
				foreach (IStructuralFeature feature in c.AllStructuralFeatures)
				{
					if (!feature.Persistent || Cache.GetMemberPersistenceState(locator, feature) != PersistenceState.Modified)
						continue;
					TRegionElement element = new TRegionElement(locator, feature);
					elements[element] = element;
					if (RegionFactory != null)
						foreach (ILockRegion region in RegionFactory.GetRegionsForMember(locator, feature))
							AddRegion(region, elements);
				}
			}

			foreach (TRegionElement element in elements.Keys)
				AddFetchedValue(precondition, element.Locator, element.Member);
			return precondition;
		}

		private static void AddRegion(ILockRegion region, Dictionary<TRegionElement, TRegionElement> elements)
		{
			foreach (TRegionElement element in region.GetRegionElements())
				elements[element] = element;
		}

		/// <summary>
		/// Only members that are stored in the object and have been read can be compared; a
		/// single link is compared by the id it points to and its order number.
		/// </summary>
		private void AddFetchedValue(OptimisticLockingPrecondition precondition, Locator locator, IStructuralFeature feature)
		{
			if (!IsStored(locator) || !feature.Persistent || !feature.IsStoredInObject)
				return;
			if (Cache.GetMemberPersistenceState(locator, feature) == PersistenceState.Invalid)
				return;
			ObjectContents oc = EnsuredContents(precondition, locator);
			object fetched = Cache.GetFetchedValue(locator, feature);
			if (feature.FeatureType == FeatureType.AssociationEnd && feature.Multiplicity.IsSingle)
			{
				Locator other = fetched as Locator;
				ObjectId otherId = other == null ? null : Cache.GetIdByLocator(other);
				oc.SetMember(feature.IndexInAllStructuralFeatures, new SingleAssociationEnd(otherId, Cache.GetFetchedOrderNo(locator, feature)));
			}
			else if (feature.FeatureType == FeatureType.Attribute)
				oc.SetMember(feature.IndexInAllStructuralFeatures, fetched);
		}

		private ObjectContents EnsuredContents(OptimisticLockingPrecondition precondition, Locator locator)
		{
			ObjectContents oc = precondition.Datablock.GetEnsuredObjectContents(Cache.GetIdByLocator(locator));
			oc.ExistenceState = Cache.GetExistenceState(locator) == Eco.Cache.ExistenceState.Deleted ?
				Eco.DataRepresentation.ExistenceState.Deleted : Eco.DataRepresentation.ExistenceState.Existing;
			return oc;
		}

		private bool IsStored(Locator locator)
		{
			PersistenceState state = Cache.GetPersistenceState(locator);
			return state != PersistenceState.New && state != PersistenceState.Transient;
		}
	}
}
