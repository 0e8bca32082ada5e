/*
 * Applies the outcome of a database update to the cache. A failed result becomes change-handler
 * notices for each conflicting object and then an OptimisticLockException. A successful result
 * sets new timestamps, applies the id translation list and returns new objects and members to the
 * default persistence state. Objects that were saved as deleted are then destroyed.
 */
using System.Collections.Generic;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Framework.DefaultImpl
{
  public class UpdateResultHandler
  {
    public UpdateResultHandler(ICache cache, IChangeHandler changeHandler)
    {
      m_Cache = cache;
      m_ChangeHandler = changeHandler;
    }

    private ICache Cache
    {
      get { return m_Cache; }
    }

    private IChangeHandler ChangeHandler
    {
      get { return m_ChangeHandler; }
    }

    private ICache m_Cache = null;
    private IChangeHandler m_ChangeHandler = null;

    #region Optimistic Locking

    /// <summary>
    /// Always throws, even when the result is not an OptimisticLockingResult. A conflicting object
    /// deleted in the database is reported as deleted; otherwise each of its persistent, non-hollow
    /// members is reported as changed.
    /// </summary>
    private void HandleOptimisticFailiure(UpdateResult updResult)
    {
      OptimisticLockingResult res = updResult as OptimisticLockingResult;
      if (res != null)
      {
        foreach (ObjectContents oc in res.Conflicts)
        {
          Locator l = this.Cache.GetEnsuredLocatorById(oc.ObjectId);
          if (oc.ExistenceState == Eco.DataRepresentation.ExistenceState.Deleted)
            ChangeHandler.AddObjectDeleted(l);
          else
            foreach (IStructuralFeature s in this.Cache.GetUmlClass(l).AllStructuralFeatures)
              if (s.Persistent && (this.Cache.GetMemberPersistenceState(l, s) != PersistenceState.Hollow))
              {
                ChangeHandler.AddMemberChanged(l, s);
              }
        }
      }
      throw new OptimisticLockException("Optimistic locking conflict on update");
    }

    #endregion

    #region Full update result
    public void HandleUpdateResult(ICollection<Locator> locatorsToUpdate, IdTranslationList translationList, UpdateResult updResult)
    {
      if (updResult != null && updResult.Failed)
      {
        this.HandleOptimisticFailiure(updResult);
        return;
      }
      foreach (Locator l in locatorsToUpdate)
      {
        // Timestamps are looked up by the ids the cache holds before ApplyTranslationList runs
        // below.
        int newTimestamp = translationList.TranslateTimestamp(this.Cache.GetIdByLocator(l));
        if (newTimestamp != -1) // -1 means no change
          this.Cache.SetTimestamp(l, newTimestamp);
      }

      this.Cache.ApplyTranslationList(translationList);

      List<Locator> locatorsToDestroy = new List<Locator>();
      // EndUpdateForAll fills the destroy list as it goes; the finally block destroys what was
      // collected even if a later locator throws.
      try
      {
        this.EndUpdateForAll(locatorsToUpdate, locatorsToDestroy);
      }
      finally
      {
        // Destroy objs that were callected to destroy list,
        // done this way so an exception doesn't prevent the 
        // objects from being destroyed. (might cause debug trouble, but in a good cause, I think)
        foreach (Locator l in locatorsToDestroy)
          Cache.DestroyObject(l);
      }
    }

    /// <summary>
    /// Each new persistent member returns to Default, and an in-object member has its current value
    /// copied to the fetched value first. For a newly saved object, DontSave members are then set
    /// to Hollow.
    /// </summary>
    private void EndUpdateMembers(Locator locator, bool isNew)
    {
      foreach (IStructuralFeature feature in this.Cache.GetUmlClass(locator).AllStructuralFeatures)
      {
        if (feature.Persistent && this.Cache.GetMemberPersistenceState(locator, feature) == PersistenceState.New)
        {
          if (feature.IsStoredInObject) // Store it
            this.Cache.SetFetchedValue(locator, feature, this.Cache.GetCurrentValue(locator, feature));
          this.Cache.SetMemberPersistenceState(locator, feature, PersistenceState.Default);
        }
        if (isNew && feature.SaveAction == SaveAction.DontSave)
          this.Cache.SetMemberPersistenceState(locator, feature, PersistenceState.Hollow);
      }
    }

    private void EndUpdateForAll(ICollection<Locator> locatorList, IList<Locator> locatorsToDestroy)
    {
      // Now mark all new objects as fetched
      foreach (Locator l in locatorList)
      {
        bool isNew = false;
        if (this.Cache.GetPersistenceState(l) == PersistenceState.New)
        {
          // isNew is true only for new objects that still exist; new objects that were deleted are
          // not treated as new but are still queued for destruction below.
          isNew = this.Cache.GetExistenceState(l) == Eco.Cache.ExistenceState.Existing;
          this.Cache.SetPersistenceState(l, PersistenceState.Default);
        }
        EndUpdateMembers(l, isNew);
        if (this.Cache.GetExistenceState(l) == Eco.Cache.ExistenceState.Deleted)
        {
          locatorsToDestroy.Add(l);
        }
      }
    }
    #endregion
  }
}
