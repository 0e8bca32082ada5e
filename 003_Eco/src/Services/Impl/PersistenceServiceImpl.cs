using System;
using System.Collections;
using System.Collections.Generic;

using Eco.Cache;
using Eco.Persistence;
using Eco.Framework;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
	/// <summary>
	/// Saves and fetches the EcoSpace's objects through the persistence handler, turning the
	/// objects it is given into the cache's locators.
	/// </summary>
	public class PersistenceServiceImpl : EcoSpacePartWithTypeSystem, IPersistenceService
	{
		private IObjectRepresentationProvider m_ObjectRepresentationProvider;
		private ICache m_Cache;
		private IPersistenceHandler m_PersistenceHandler;
		private IStateService m_StateService;
		private IChangeHandler m_ChangeHandler;
		private IVariableFactoryService m_VariableFactoryService;
		private IAutoSubscriptionService m_AutoSubscriptionService;
		private IObjectFactoryService m_ObjectFactoryService;
		private IEcoServiceProvider m_ServiceProvider;
		private IAsyncSupportService m_AsyncSupportService;

		public PersistenceServiceImpl(IEcoTypeSystem typeSystem)
			: base(typeSystem)
		{
		}

		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get { return m_ObjectRepresentationProvider; }
			set { m_ObjectRepresentationProvider = value; }
		}

		public ICache Cache
		{
			get { return m_Cache; }
			set { m_Cache = value; }
		}

		public IPersistenceHandler PersistenceHandler
		{
			get { return m_PersistenceHandler; }
			set { m_PersistenceHandler = value; }
		}

		public IStateService StateService
		{
			get { return m_StateService; }
			set { m_StateService = value; }
		}

		public IChangeHandler ChangeHandler
		{
			get { return m_ChangeHandler; }
			set { m_ChangeHandler = value; }
		}

		public IVariableFactoryService VariableFactoryService
		{
			get { return m_VariableFactoryService; }
			set { m_VariableFactoryService = value; }
		}

		public IAutoSubscriptionService AutoSubscriptionService
		{
			get { return m_AutoSubscriptionService; }
			set { m_AutoSubscriptionService = value; }
		}

		public IObjectFactoryService ObjectFactoryService
		{
			get { return m_ObjectFactoryService; }
			set { m_ObjectFactoryService = value; }
		}

		public IEcoServiceProvider ServiceProvider
		{
			get { return m_ServiceProvider; }
			set { m_ServiceProvider = value; }
		}

		public IAsyncSupportService AsyncSupportService
		{
			get { return m_AsyncSupportService; }
			set { m_AsyncSupportService = value; }
		}

		protected override void DoActivate()
		{
			EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
			EnsurePropertySet(Cache, "Cache");
			EnsurePropertySet(PersistenceHandler, "PersistenceHandler");
		}

		private Locator LocatorOf(IObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");
			return ObjectRepresentationProvider.LocatorForIObject(obj.ObjectInstance);
		}

		/// <summary>
		/// An object is loaded unless the cache knows only its id: a new object, and one whose
		/// values have been fetched, are loaded.
		/// </summary>
		public bool IsLoaded(IObject obj)
		{
			EnsureActive();
			return Cache.GetPersistenceState(LocatorOf(obj)) != PersistenceState.Invalid;
		}

		/// <summary>
		/// Fetches, in one call, the objects from fromIndex to toIndex that are not loaded; indexes
		/// outside the list are left out.
		/// </summary>
		public void EnsureRange(IObjectList list, int fromIndex, int toIndex)
		{
			EnsureActive();
			if (list == null)
				throw new ArgumentNullException("list");
			if (!PersistenceHandler.IsPersistent)
				return;
			List<Locator> toFetch = new List<Locator>();
			for (int i = Math.Max(fromIndex, 0); i <= toIndex && i < list.Count; i++)
			{
				IObjectInstance obj = list[i];
				if (obj == null || obj.IsNullInstance)
					continue;
				Locator loc = ObjectRepresentationProvider.LocatorForIObject(obj);
				if (Cache.GetPersistenceState(loc) == PersistenceState.Invalid)
					toFetch.Add(loc);
			}
			if (toFetch.Count > 0)
				PersistenceHandler.Fetch(toFetch, new int[0], FetchStrategy.Full);
		}

		/// <summary>
		/// Saves the objects of the list in one update; an object without changes is sent along
		/// as it is and the handler leaves it alone.
		/// </summary>
		public void UpdateDatabaseWithList(IObjectList list)
		{
			UpdateDatabaseWithList<IObjectInstance>(list);
		}

		public void UpdateDatabaseWithList<T>(IEnumerable<T> objects) where T : IEcoObject
		{
			EnsureActive();
			if (objects == null)
				throw new ArgumentNullException("objects");
			if (!PersistenceHandler.IsPersistent)
				throw new InvalidOperationException(HandlesStringRes.sNoPersistenceControllerAvailable);
			List<Locator> locators = new List<Locator>();
			foreach (T eobj in objects)
			{
				IObjectInstance obj = eobj == null ? null : eobj.AsIObject();
				if (obj == null || obj.IsNullInstance)
					continue;
				Locator loc = ObjectRepresentationProvider.LocatorForIObject(obj);
				if (!locators.Contains(loc))
					locators.Add(loc);
			}
			PersistenceHandler.UpdateDatabaseWithList(locators);
		}

		/// <summary>
		/// Each stored member and the object itself become Invalid in the cache, as in an object
		/// known only by its id, so that the next read fetches them.
		/// </summary>
		public void Unload<T>(IEnumerable<T> objects) where T : IEcoObject
		{
			EnsureActive();
			if (objects == null)
				throw new ArgumentNullException("objects");
			foreach (T eobj in objects)
			{
				IObjectInstance obj = eobj == null ? null : eobj.AsIObject();
				if (obj == null || obj.IsNullInstance)
					continue;
				Locator loc = LocatorOf(obj);
				if (!Cache.GetIdByLocator(loc).IsStorable)
					continue;
				IStructuralFeatureCollection features = obj.UmlClass.AllStructuralFeatures;
				for (int i = 0; i < features.Count; i++)
					if (features[i].Persistent && !features[i].IsDerived)
						Cache.SetMemberPersistenceState(loc, features[i], PersistenceState.Invalid);
				Cache.SetPersistenceState(loc, PersistenceState.Invalid);
			}
		}

		/// <summary>
		/// The list grows while it is walked, so the objects added have their links followed too.
		/// </summary>
		public void EnsureEnclosure(IObjectList list)
		{
			EnsureActive();
			if (list == null)
				throw new ArgumentNullException("list");
			for (int i = 0; i < list.Count; i++)
			{
				IObjectInstance obj = list[i];
				Locator loc = LocatorOf(obj);
				foreach (IStructuralFeature feature in obj.UmlClass.AllStructuralFeatures)
				{
					if (!(feature is IAssociationEnd) || feature.IsDerived || Cache.GetMemberPersistenceState(loc, feature) != PersistenceState.Modified)
						continue;
					object value = Cache.GetCurrentValue(loc, feature);
					foreach (object linked in value as IEnumerable ?? new object[] { value })
					{
						Locator linkedLoc = linked as Locator;
						if (linkedLoc == null || !Cache.IsDirty(linkedLoc))
							continue;
						IObjectInstance linkedObj = ObjectRepresentationProvider.IObjectForLocator(linkedLoc);
						if (!list.Contains(linkedObj))
							list.Add(linkedObj);
					}
				}
			}
		}

		/// <summary>
		/// A new object is deleted, which takes it out of the EcoSpace; a fetched object gets back
		/// its existence and the fetched value of each member that was changed.
		/// </summary>
		public void DiscardChanges<T>(IEnumerable<T> objects) where T : IEcoObject
		{
			EnsureActive();
			if (objects == null)
				throw new ArgumentNullException("objects");
			foreach (T eobj in objects)
			{
				if (eobj == null)
					continue;
				IObjectInstance obj = eobj.AsIObject();
				Locator loc = LocatorOf(obj);
				if (!Cache.IsDirty(loc))
					continue;
				if (!Cache.GetIdByLocator(loc).IsStorable)
				{
					if (!obj.Deleted)
						obj.Delete();
					continue;
				}
				if (Cache.GetExistenceState(loc) == ExistenceState.Deleted)
					Cache.SetExistenceState(loc, ExistenceState.Existing);
				IStructuralFeatureCollection features = obj.UmlClass.AllStructuralFeatures;
				for (int i = 0; i < features.Count; i++)
				{
					IStructuralFeature feature = features[i];
					if (feature.IsDerived || Cache.GetMemberPersistenceState(loc, feature) != PersistenceState.Modified)
						continue;
					if (Cache.GetMemberHasFetchedValue(loc, feature))
						Cache.SetCurrentValue(loc, feature, Cache.GetFetchedValue(loc, feature));
					Cache.SetMemberPersistenceState(loc, feature, PersistenceState.Current);
				}
				Cache.SetPersistenceState(loc, PersistenceState.Current);
			}
		}

		/// <summary>
		/// The handler records the changes; those that are no direct conflict are taken as
		/// remote changes, and those in conflict as the storage's value where that is asked for.
		/// </summary>
		public void Refresh(bool keepRemoteInConflicts)
		{
			EnsureActive();
			DBChangeCollection ignoredChanges;
			PersistenceHandler.RetrieveChanges(out ignoredChanges);
			foreach (IChange change in ChangeHandler.GetChanges())
				if (change.Action == ChangeActionKind.Remove && (keepRemoteInConflicts || !change.IsDirectConflict))
					change.Action = change.IsDirectConflict ? ChangeActionKind.KeepRemote : ChangeActionKind.RemoteChange;
			ApplyAllChanges();
		}

		/// <summary>
		/// Each change in the list is applied as its Action says; those left as Remove stay pending.
		/// </summary>
		public void ApplyAllChanges()
		{
			EnsureActive();
			ChangeHandler.ApplyAll();
		}

		public bool IsPersistent
		{
			get { return PersistenceHandler.IsPersistent; }
		}
	}
}
