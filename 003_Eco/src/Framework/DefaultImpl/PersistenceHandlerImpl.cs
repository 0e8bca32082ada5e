/*
 * Connects an object cache to a persistence mapper. It fetches object data by id and passes the
 * returned datablock to the fetch handler, runs condition queries, writes changed objects back,
 * and feeds database-side changes into the change handler. Most mapper calls run through the async
 * support service, and several public methods return an empty result or throw outside an async
 * context. When sync is supported, the mapper's current sync version is copied once into the
 * change handler before the first fetch, query or update, so RetrieveChanges later asks for
 * changes since that point. Activation checks Cache and ChangeHandler and resets the saved-version
 * stamp and that one-time sync flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Eco.UmlRt;
using Eco.Services;
using Eco.Persistence;
using Eco.Cache;
using Eco.DataRepresentation;

namespace Eco.Framework.DefaultImpl
{
	/// <summary>
	/// An implementation that should be general enough for all OR mappers
	/// to use.
	/// </summary>
	public class PersistenceHandlerImpl : EcoSpacePartWithTypeSystem, IPersistenceHandler
	{
		public PersistenceHandlerImpl(IEcoTypeSystem TypeSystem) : base (TypeSystem)
		{
		}

    /// <summary>
    /// Returns each distinct object reached from the given objects through assocEnd, after loading
    /// the owners, the link member where needed and the targets. With no mapper or no objects it
    /// returns an empty list before any check, so a derived end throws only when there is work to
    /// do.
    /// </summary>
    public ICollection<Locator> FetchLinksWithObjects(ICollection<Locator> objects, IAssociationEnd assocEnd)
    {
      if (!IsPersistent || objects.Count == 0)
        return new List<Locator>();

      // Dictionaries keyed and valued by the same locator serve as sets, so duplicate locators are
      // fetched and returned only once.
      Dictionary<Locator, Locator> unfetched = new Dictionary<Locator, Locator>();
      // First make sure all the objects are fetched from persistence
      Fetch(objects, new int[0], FetchStrategy.Full);

      // This check runs after the first fetch, so the owners are already loaded even when it
      // throws.
      if (assocEnd.IsDerived)
      {
        throw new InvalidOperationException(Eco.Handles.HandlesStringRes.sMemberIsDerived);
      }

      // If its not stored in objects, than its not part of eager load.
      if (!assocEnd.IsStoredInObject && assocEnd.Persistent &&
        assocEnd.AssociationEndKind == AssociationEndKind.None) // Only check for member content for the nothing-specified end kind
      {
        // Then make sure that nibbles are fetched, if not; fetch them anny. If first fetch was empty, all these are empty by default.
        foreach (Locator l in objects)
        {
          // Only owners whose member is still hollow are collected, so owners whose link was
          // filled by the first fetch cost no second round trip.
          if (this.Cache.GetMemberPersistenceState(l, assocEnd) == PersistenceState.Hollow)
            unfetched[l] = l;
        }
        // Then fetch the missing parts if any
        if (unfetched.Count > 0)
        {
          // A Full fetch of the single member is used only when the end's type has subtypes;
          // otherwise the narrower strategy is used.
          if (assocEnd.Type_.SubTypes.Count > 0)
            Fetch(unfetched.Keys, new int[]{assocEnd.IndexInAllStructuralFeatures}, FetchStrategy.Full);
          else
            Fetch(unfetched.Keys, new int[]{assocEnd.IndexInAllStructuralFeatures}, FetchStrategy.NoEagersNoSubTypes); // Nothing extended will be stored, not even teh target objects, so just ignore types
        }
      }

      Dictionary<Locator, Locator> retVal = new Dictionary<Locator, Locator>();
      // Make sure linked objects themselves are fetched
      unfetched = new Dictionary<Locator, Locator>();
      foreach (Locator l in objects)
      {
        // An upper bound above one means the cached value is an enumerable of locators; otherwise
        // it is a single locator or null.
        if (assocEnd.Multiplicity.Upper > 1)
        {
          foreach (Locator other in (IEnumerable)this.Cache.GetCurrentValue(l, assocEnd))
          {
            // Every target goes into retVal but only those not default-fetched are queued; for
            // example, two owners both linked to X yield X once and fetch it at most once.
            if (!this.Cache.IsDefaultFetched(other))
              unfetched[other] = other;
            retVal[other] = other;
          }
        }
        else
        {
          Locator other = (Locator) this.Cache.GetCurrentValue(l, assocEnd);
          if (other != null)
          {
            if (!this.Cache.IsDefaultFetched(other))
              unfetched[other] = other;
            retVal[other] = other;
          }
        }
      }
      // No member indexes are passed, so Fetch itself skips targets that are already
      // default-fetched.
      if (unfetched.Count > 0)
        this.Fetch(unfetched.Keys, new int[]{}, FetchStrategy.Full);
      return retVal.Keys;
    }

		/// <summary>
		/// <see cref="IPersistenceHandler.GetAllWithCondition"/>
		/// </summary>
		public ICollection<Locator> GetAllWithCondition(AbstractCondition Condition, int MaxAnswers, int Offset)
		{
			ICollection<Locator> retVal = new List<Locator>();
			if (this.PersistenceMapper == null)
				throw new InvalidOperationException(Eco.Handles.HandlesStringRes.sNoPersistenceControllerAvailable);
			// Outside an async context the empty list is returned without querying; the
			// missing-mapper check above still throws first.
			if (!AsyncSupportService.CurrentContextIsAsync)
				return retVal; // NOT supported in sync contexts

			this.EnsureFirstCurrentToSyncVersion();
			ObjectIdList idList;
			PersistenceMapper.FetchIDListWithCondition(Condition, out idList, MaxAnswers, Offset);
			// Each id is resolved to a locator with GetEnsuredLocatorById, and objects the cache
			// marks deleted are dropped, so a pending delete hides a row the database still
			// returns.
			foreach (ObjectId id in (List<ObjectId>)idList)
			{
				Locator l = Cache.GetEnsuredLocatorById(id);
				if (Cache.GetExistenceState(l) != Eco.Cache.ExistenceState.Deleted) // don't return locators to objects that are deleted
					retVal.Add(l);
			}
			return retVal;
		}

    /// <summary>
    /// Uses the same guards as GetAllWithCondition, but returns the mapper's datablock as is,
    /// without mapping to locators or filtering deleted objects; outside an async context it
    /// returns an empty Datablock.
    /// </summary>
    public Datablock GetValueWithCondition(AbstractCondition Condition, int MaxAnswers, int Offset)
    {
			if (this.PersistenceMapper == null)
				throw new InvalidOperationException(Eco.Handles.HandlesStringRes.sNoPersistenceControllerAvailable);
			if (!AsyncSupportService.CurrentContextIsAsync)
				return new Datablock(); // NOT supported in sync contexts

			this.EnsureFirstCurrentToSyncVersion();
      Datablock idb;
      PersistenceMapper.FetchDatablockWithCondition(Condition, out idb, MaxAnswers, Offset);
      return idb;
    }

		/// <summary>
		/// Every locator is validated before anything is written, so one null, foreign or transient
		/// locator aborts the whole update. An empty list returns before any mapper or async call.
		/// </summary>
		public void UpdateDatabaseWithList(ICollection<Locator> LocatorsToUpdate)
		{
			if (LocatorsToUpdate.Count == 0)
				return;

			AsyncSupportService.PerformTaskNowIfInAsyncThread(
        delegate
        {
          foreach (Locator locator in LocatorsToUpdate)
          {
            if (locator == null)
              throw new InvalidOperationException(Eco.Handles.HandlesStringRes.sListContainsNullLocator);
            if (!Cache.Contains(locator))
              throw new InvalidOperationException(Eco.Handles.HandlesStringRes.sForeignObjectsInUpdateDatabase);
            if (!Cache.IsPersistent(locator))
              throw new InvalidOperationException(Eco.Handles.HandlesStringRes.sCantUpdateTransientObject);
          }

          EnsureFirstCurrentToSyncVersion();
          // A locking precondition is built only when an optimistic lock handler is set; otherwise
          // null is passed to the mapper.
          OptimisticLockingPrecondition preCondition = OptimisticLockHandler == null ? null : OptimisticLockHandler.CreatePrecondition(LocatorsToUpdate);
          IdTranslationList translationList;
          UpdateResult updResult;
          SyncVersion newVersion;

          // The mapper writes the new timestamp straight into m_TimeStampOfLatestUpdate, which
          // MaxSavedVersion exposes. Passing false for ignoreSaveAction makes the block honour
          // each member's SaveAction.
          PersistenceMapper.Update(PersistenceHandlerImpl.BuildBlockForUpdate(Cache, LocatorsToUpdate, this.UpdateWholeObjects, false), preCondition, out translationList, out this.m_TimeStampOfLatestUpdate, out newVersion, out updResult);
          // The version produced by this save is registered with the change handler, and
          // IgnoreVersions is passed to GetChangesSince in RetrieveChanges.
          if (SupportsSync && newVersion != null && newVersion != SyncVersion.None)
            this.ChangeHandler.IgnoreVersion(newVersion);

          // A failed result makes this throw an OptimisticLockException, so ObjectsUpdated is
          // raised only after a successful update has been applied to the cache.
          new UpdateResultHandler(this.Cache, this.ChangeHandler).HandleUpdateResult(LocatorsToUpdate, translationList, updResult);

          if (this.ObjectsUpdated != null)
            this.ObjectsUpdated(this, new LocatorCollectionEventArgs(LocatorsToUpdate));
        }
        );
    }

		#region IPersistenceHandler Members

    public event LocatorArrayEventHandler ObjectsUpdated;

		private IFetchHandler m_FetchHandler = null;
		public IFetchHandler FetchHandler
		{
			set{m_FetchHandler = value;}
			get{return m_FetchHandler;}
		}

		#endregion

    #region IPersistenceHandler Members

    
    private ICache m_Cache = null;
		public ICache Cache
		{
			set{m_Cache = value;}
			get{return m_Cache;}
		}

		#endregion

		/// <summary>
		/// Holds -1 until the first update, and DoActivate resets it to -1.
		/// </summary>
		private int m_TimeStampOfLatestUpdate = -1;

    public int MaxSavedVersion
    {
      get { return m_TimeStampOfLatestUpdate; }
    }


    private bool m_SupportsSync = false;
    /// <summary>
    /// SupportsSync caches the mapper's answer on the first read while a mapper is set. Before a
    /// mapper is assigned it returns false without caching, but once cached the value is not
    /// refreshed by a new mapper or by DoActivate.
    /// </summary>
    private bool m_SupportsSyncInit = false;

    public bool IsPersistent
    {
      get { return PersistenceMapper != null; }
    }

    public bool SupportsSync
    {
      get
      {
        if (m_SupportsSyncInit == false && PersistenceMapper != null)
        {
          AsyncSupportService.PerformTaskNowIfInAsyncThread(
            delegate
            {
              this.m_SupportsSync = PersistenceMapper != null && this.PersistenceMapper.SupportsSync;
            });
          m_SupportsSyncInit = true;
        }
        return m_SupportsSync;
      }
    }

    #region IPersistenceHandler Members

    /// <summary>
    /// Needs a mapper and an async context, and throws rather than returning a default when either
    /// is missing; VersionAtTime below follows the same rule.
    /// </summary>
    public DateTime TimeForVersion(int version)
    {
      if (PersistenceMapper == null)
        throw new InvalidOperationException(Handles.HandlesStringRes.sCantAccessVersionInfoWithoutAPersistenceMapper);
			if (!AsyncSupportService.CurrentContextIsAsync)
				throw new InvalidOperationException("Async error");
      DateTime t;
      PersistenceMapper.TimeForVersion(version, out t);
      return t;
    }

    public int VersionAtTime(DateTime clockTime)
    {
      if (PersistenceMapper == null)
        throw new InvalidOperationException(Handles.HandlesStringRes.sCantAccessVersionInfoWithoutAPersistenceMapper);
			if (!AsyncSupportService.CurrentContextIsAsync)
				throw new InvalidOperationException("Async error");
      int nVersion;
      PersistenceMapper.VersionForTime(clockTime, out nVersion);
      return nVersion;
    }

    /// <summary>
    /// Builds one ObjectContents per locator. A new object that is deleted maps to Deleted, any
    /// other new object to Extended, and every non-new object to ExistingUpdated. The member index
    /// p is the feature's position in AllStructuralFeatures, so block slots line up with the class
    /// layout.
    /// </summary>
    public static Datablock BuildBlockForUpdate(ICache cache, ICollection<Locator> locatorList, bool updateWholeObjects, bool ignoreSaveAction)
    {
      Datablock updateBlock = new Datablock();
      foreach (Locator l in locatorList)
      {
        Eco.DataRepresentation.ObjectId id = cache.GetIdByLocator(l);
        ObjectContents oc = updateBlock.GetEnsuredObjectContents(id);
        oc.Timestamp = cache.GetTimestamp(l);
        if (cache.GetPersistenceState(l) == PersistenceState.New)
        {
          if (cache.GetExistenceState(l) == Eco.Cache.ExistenceState.Deleted)
            oc.ExistenceState = Eco.DataRepresentation.ExistenceState.Deleted;
          else
            oc.ExistenceState = Eco.DataRepresentation.ExistenceState.Extended;
        }
        else
        {
          oc.ExistenceState = Eco.DataRepresentation.ExistenceState.ExistingUpdated;
        }

        IStructuralFeatureCollection s = cache.GetUmlClass(l).AllStructuralFeatures;
        // A member is written only if it is persistent, saved (or ignoreSaveAction is true), and
        // stored in the object. It must also be new or updateWholeObjects must be set. A
        // SaveIfObjectExFitsInNibble member is skipped unless the object is Extended or save
        // actions are ignored.
        for (int p = 0; p < s.Count; p++)
        {
          IStructuralFeature mem = s[p];
          if (mem.Persistent) // Only update persistent members
            if (ignoreSaveAction || mem.SaveAction != SaveAction.DontSave) // Save it
              if (mem.IsStoredInObject)
                if (cache.GetMemberPersistenceState(l, mem) == PersistenceState.New || updateWholeObjects)
                  if (!(!ignoreSaveAction &&
                    mem.SaveAction == SaveAction.SaveIfObjectExFitsInNibble && oc.ExistenceState != Eco.DataRepresentation.ExistenceState.Extended))
                    if (mem.FeatureType == FeatureType.AssociationEnd && mem.Multiplicity.IsSingle)
                    {
                      // A single-valued association end is sent as the target's id, or null when
                      // there is no target, together with its order number; all other members are
                      // sent as their current value.
                      Locator l2 = (Locator) cache.GetCurrentValue(l, mem);
                      Eco.DataRepresentation.ObjectId assocmemid;
                      if (l2 != null)
                        assocmemid = cache.GetIdByLocator(l2);
                      else
                        assocmemid = null;
                      oc.SetMember(p, new SingleAssociationEnd(assocmemid, cache.GetCurrentOrderNo(l, mem)));
                    }
                    else
                      oc.SetMember(p, cache.GetCurrentValue(l, mem));
        }
      }
      return updateBlock;
    }

    /// <summary>
    /// Marks as changed each persistent, in-object member that is not hollow, skipping association
    /// ends of the Link kind; hollow members are skipped because they hold no loaded value.
    /// </summary>
    public void RetrieveChanges_AddEmbeddedMembers(Locator l, IClass c)
    {
      foreach (IStructuralFeature s in c.AllStructuralFeatures)
      {
        if (s.IsStoredInObject && s.Persistent &&
          !(s is IAssociationEnd && ((IAssociationEnd) s).AssociationEndKind == AssociationEndKind.Link) &&
          this.Cache.GetMemberPersistenceState(l, s) != PersistenceState.Hollow)
          ChangeHandler.AddMemberChanged(l, s);
      }
    }

    /// <summary>
    /// Asks the mapper for changes since ChangesCurrentTo, excluding ignored versions, and forwards
    /// them to the change handler. Changes for objects absent from the cache go to ignoredChanges,
    /// except that ObjectCreated is passed on by id and MembersChanged is dropped. ignoredChanges
    /// is assigned before the guards, so it is set even when they throw.
    /// </summary>
    public void RetrieveChanges(out DBChangeCollection ignoredChanges)
    {
      ignoredChanges = new DBChangeCollection();
      if (!SupportsSync)
        throw new NotSupportedException(Handles.HandlesStringRes.sSupportsSyncIsNotEnabled);
			if (!AsyncSupportService.CurrentContextIsAsync)
				throw new NotSupportedException("Async Error");

      EnsureFirstCurrentToSyncVersion();
      DBChangeCollection changes;
      SyncVersion currentVer;
      PersistenceMapper.GetChangesSince(ChangeHandler.ChangesCurrentTo, ChangeHandler.IgnoreVersions, out changes, out currentVer);
      // AddAllChanged does not end processing; each listed change is still handled below.
      if (changes.All)
        ChangeHandler.AddAllChanged();
      foreach (DBChange change in changes)
      {
        Locator l = Cache.GetLocatorById(change.ObjectId);
        switch (change.Kind)
        {
          case DBChange.ChangeKind.EmbeddedMembersChanged:
            // add members if object already are in memory
            if (l != null)
              this.RetrieveChanges_AddEmbeddedMembers(l, Cache.GetUmlClass(l));
            else // Add to ignored
              ignoredChanges.Add(change);
            break;
          case DBChange.ChangeKind.MembersChanged:
          case DBChange.ChangeKind.ObjectCreated:
            if (l != null)
            {
              IClass locClass = Cache.GetUmlClass(l);
              if (change.MemberIds != null)
                foreach (int i in change.MemberIds)
                {
                  // A member id of -1 stands for all embedded members; for example, MemberIds {-1,
                  // 3} marks every loaded embedded member, then feature 3 if it is not hollow.
                  if (i == -1)
                    this.RetrieveChanges_AddEmbeddedMembers(l, locClass);
                  else
                  {
                    IStructuralFeature s = locClass.AllStructuralFeatures[i];
                    if (this.Cache.GetMemberPersistenceState(l, s) != PersistenceState.Hollow)
                      ChangeHandler.AddMemberChanged(l, s);
                  }
                }
            }
            else
            {
              if (change.Kind == DBChange.ChangeKind.ObjectCreated) //Mark it as new thing
                ChangeHandler.AddObjectCreated(change.ObjectId); // Also add objects pending for cache 
            }
            break;
          case DBChange.ChangeKind.ObjectDeleted:
            if (l != null)
              ChangeHandler.AddObjectDeleted(l);
            else
              ignoredChanges.Add(change);
            break;
        }
      }
      // The version is advanced only after every change is handled, so an exception in the loop
      // leaves it unchanged and the next call asks for the same changes again.
      ChangeHandler.ChangesCurrentTo = currentVer;
    }

		bool m_FirstCurrentEnsured = false;
    /// <summary>
    /// Runs at most once per activation while sync is supported; if sync is unsupported the flag
    /// stays false and the check repeats on each call.
    /// </summary>
    private void EnsureFirstCurrentToSyncVersion()
    {
      if (!this.m_FirstCurrentEnsured && SupportsSync)
      {
				AsyncSupportService.PerformTaskNowIfInAsyncThread(
        delegate
        {
          ChangeHandler.ChangesCurrentTo = PersistenceMapper.CurrentSyncVersion;
        });
        m_FirstCurrentEnsured = true;
      }
    }



    private IPersistenceMapper m_PMapper = null;
    public IPersistenceMapper PersistenceMapper
    {
      get { return m_PMapper; }
      set { m_PMapper = value; }
    }

    #endregion

    #region IPersistenceHandler Members

    private bool m_UpdateWholeObjects = false;
    public bool UpdateWholeObjects
    {
      get { return m_UpdateWholeObjects; }
      set { m_UpdateWholeObjects = value; }
    }

    #endregion

    #region IPersistenceHandler Members

    /// <summary>
    /// With no member indexes, only non-null locators that are not default-fetched are requested.
    /// When indexes are given, every locator is requested whatever its fetched state. If nothing is
    /// left, it returns before touching the sync version or the mapper.
    /// </summary>
    public void Fetch(ICollection<Locator> locators, int[] members, FetchStrategy fetchStrategy)
    {
      ObjectIdList idList = new ObjectIdList();
      foreach (Locator l in locators)
        if (members.Length > 0 || (l != null && !this.Cache.IsDefaultFetched(l)))
          idList.Add(this.Cache.GetIdByLocator(l));
      if (idList.Count == 0)
        return;

      this.EnsureFirstCurrentToSyncVersion();
      // First map chunk to db and retrieve datarepresentation

			AsyncSupportService.PerformTaskNowIfInAsyncThread(
        delegate
        {
          Datablock block;
          PersistenceMapper.Fetch(idList, out block, members, fetchStrategy);
          // The block is applied inside the same async task that fetched it, so the cache is
          // filled before Fetch returns.
          FetchHandler.ApplyDataBlock(block);
        }
      );
    }

    #endregion

    #region IPersistenceHandler Members

    /// <summary>
    /// <see cref="IPersistenceHandler.OptimisticLockHandler"/>
    /// </summary>
    private IOptimisticLockHandler m_OptimisticLockHandler = null;
    public IOptimisticLockHandler OptimisticLockHandler
    {
      get { return m_OptimisticLockHandler; }
      set { m_OptimisticLockHandler = value; }
    }

		private IChangeHandler m_ChangeHandler = null;
		public IChangeHandler ChangeHandler
		{
			set{m_ChangeHandler = value;}
			get{return m_ChangeHandler;}
		}


    #endregion

    #region EcoSpacePartWithTypeSystem Members

    /// <summary>
    /// Runs on activation, so the saved-version stamp and the one-time sync-version step start
    /// over, while the cached SupportsSync answer is kept.
    /// </summary>
    protected override void DoActivate()
    {
      base.EnsurePropertySet(Cache, "Cache");
      base.EnsurePropertySet(ChangeHandler, "ChangeHandler");
      m_TimeStampOfLatestUpdate = -1;
      m_FirstCurrentEnsured = false;
    }

    #endregion

    #region IPersistenceHandler Members


    private IAsyncSupportService m_AsyncSupportService;

    public IAsyncSupportService AsyncSupportService
    {
      get { return m_AsyncSupportService; }
      set { m_AsyncSupportService = value; }
    }

    #endregion


  }
}
