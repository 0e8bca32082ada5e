/*
 * Keeps a cache of objects, each a CacheLocator found by its ObjectId in one LocatorDictionary,
 * along with one ClassCachePolicy per model class. The policies read and write each object's
 * object[] contents. Most public methods cast the Locator to CacheLocator, find the class policy
 * or member policy, get the contents through GetObjectContents (which creates them on first use)
 * and pass the work on. DoActivate must run before the cache is used, with LocatorFactory already
 * set; it builds the policies and the per-class extent flags, and DoDeactivate drops them again.
 * Events report added locators, value, existence and dirty changes, and invalidated extents, and
 * CanRelease lets handlers decide whether a locator may be released. DoSerialize and DoDeserialize
 * write and read the id counter, the chosen objects and the extent flags in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Cache;
using System.IO;
using Eco.DataRepresentation;
using ExistenceState = Eco.Cache.ExistenceState;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.Framework.Impl.Frontside;

namespace Eco.Framework.Impl
{
  public class CacheImpl : EcoSpacePartWithTypeSystem, ICache
  {
    /// <summary>
    /// Next sequence number for the InternalObjectId of a new object. It goes up by one after each
    /// use, is reset to 0 on deactivate, and is saved and restored by serialization, so numbering
    /// continues from the stored value.
    /// </summary>
    private int m_InternalIdCounter = 0;
    /// <summary>
    /// One policy for each class in TypeSystem.AllClasses, indexed by IClass.InternalIndex. It is
    /// null until DoActivate runs and again after DoDeactivate.
    /// </summary>
    private ClassCachePolicy[] m_ClassCachePolicies;
    /// <summary>
    /// Parallel to m_ClassCachePolicies and indexed the same way. An entry is set by
    /// SetExtentCurrent and cleared by InvalidateExtent. DoActivate starts every entry as false.
    /// </summary>
    private bool[] m_ExtentsCurrent;

    /// <summary>
    /// Maps ObjectId to CacheLocator. It is replaced by DoActivate and set to null by DoDeactivate.
    /// </summary>
    private LocatorDictionary m_Locators = new LocatorDictionary();

    /// <summary>
    /// Handed out as an ICollection of locators through the DeleteStack property.
    /// </summary>
    private readonly GenericCollection<Locator> m_DeleteStack = new GenericCollection<Locator>();

    public Frontside.LocatorFactory LocatorFactory
    {
      get { return m_LocatorFactory; }
      set { m_LocatorFactory = value; }
    }

    public bool Persistent
    {
      get { return m_Persistent; }
      set { m_Persistent = value; }
    }
    /// <summary>
    /// Passed to ClassCachePolicy.CreateContent whenever object contents are created.
    /// </summary>
    private bool m_Persistent = false;

    /// <summary>
    /// Must be assigned before activation, because DoActivate checks it with EnsurePropertySet.
    /// Every locator the cache creates comes from this factory.
    /// </summary>
    private Frontside.LocatorFactory m_LocatorFactory = null;

    public CacheImpl(Eco.UmlRt.IEcoTypeSystem typeSystem)
      : base(typeSystem)
    {
    }


    #region Dirty helpers
    /// <summary>
    /// Invoked when a member in an Update/Write cache is changed, 
    /// so that it can be marked as dirty.
    /// </summary>
    public void MarkObjectDirty(CacheLocator locator)
    {
			// Both dirty helpers only raise DirtyChanged. A listener that needs the new flag can
			// ask IsDirty.
			OnDirtyChanged(locator);
    }
		public void MarkObjectPossiblyCleaner(CacheLocator locator)
		{
			OnDirtyChanged(locator);
		}

    #endregion

    /// <summary>
    /// The locator is put in the dictionary before LocatorAdded fires, so handlers can already find
    /// it by its id.
    /// </summary>
    private void AddLocator(CacheLocator locator)
    {
      m_Locators.Add(locator);
      if (LocatorAdded != null)
        LocatorAdded(this, new LocatorEventArgs(locator));
    }

    protected override void DoDeactivate()
    {
      m_Locators = null;
      m_InternalIdCounter = 0;
      m_ClassCachePolicies = null;
    }

    /// <summary>
    /// Adds every object in the optimistic locking precondition's datablock to the set, along with
    /// the objects it links to. Only association ends not stored in the object count, and only when
    /// the association has no association class or the end is the container end. Both the current
    /// value and, when the member has an old value, the fetched value are used. Example: a
    /// many-valued end whose current list is B,C and whose fetched list is C,D adds B, C and D; C
    /// appears once because the locator is the dictionary key.
    /// </summary>
    private void ExpandOptimisticLockingForSerialization(EcoSpaceSerializationConfig config, Dictionary<Locator, Locator> locatorsToStream)
    {
      if (config.OptimisticLockingPrecondition != null)
      {
        foreach (ObjectContents oc in config.OptimisticLockingPrecondition.Datablock)
        {
          CacheLocator locator = m_Locators[oc.ObjectId];
          ClassCachePolicy classPolicy = GetClassPolicy(locator);
          object[] existingContents = GetObjectContents(locator);
          
          // featureIndex is the position in AllStructuralFeatures, which is also the index that
          // IsMemberAssigned checks on the precondition's contents.
          for ( int featureIndex = 0; featureIndex < classPolicy.UmlClass.AllStructuralFeatures.Count; featureIndex++ )
          {
            IStructuralFeature feature = classPolicy.UmlClass.AllStructuralFeatures[featureIndex];
            MemberCachePolicy memberPolicy = classPolicy.GetMemberPolicy(feature);

            if (feature.FeatureType == FeatureType.AssociationEnd && oc.IsMemberAssigned(featureIndex))
            {
              IAssociationEnd assocEnd = (IAssociationEnd)feature;
              if (!assocEnd.IsStoredInObject)
              {
                if (assocEnd.Association.AssociationClass == null || assocEnd.AssociationEndKind == AssociationEndKind.Container)
                {
                  if (assocEnd.Multiplicity.IsSingle)
                  {
                    Locator other = (Locator)memberPolicy.GetCurrentValue(locator);
                    if (other != null)
                      locatorsToStream[other] = other;
                    if (memberPolicy.GetHasOldValue(existingContents))
                    {
                      other = (Locator)memberPolicy.GetFetchedValue(locator);
                      if (other != null)
                        locatorsToStream[other] = other;
                    }
                  }
                  else
                  {
                    foreach (Object o in (IList)memberPolicy.GetCurrentValue(locator))
                    {
                      Locator other = (Locator)o;
                      locatorsToStream[other] = other;
                    }
                    if (memberPolicy.GetHasOldValue(existingContents))
                    {
                      foreach (Object o in (IList)memberPolicy.GetFetchedValue(locator))
                      {
                        Locator other = (Locator)o;
                        locatorsToStream[other] = other;
                      }
                    }
                  }
                }
              }
            }
          }
          // The object from the datablock is added even when none of its ends qualify.
          locatorsToStream[locator] = locator;
        }        
      }
    }

    /// <summary>
    /// Stream layout: an int id counter, an int locator count, then for each locator its ObjectId
    /// followed by its class policy's data, then one bool per class for extent currency.
    /// DoDeserialize reads the same sequence.
    /// </summary>
    protected override void DoSerialize(Stream target, EcoSpaceSerializationConfig config)
    {
      BinaryWriter writer = new BinaryWriter(target);

      writer.Write(m_InternalIdCounter);

      ICollection locsToStream;
      // Partial serialization starts with the requested objects. It adds every other cached
      // locator that a CanRelease handler leaves with Result false, then adds the objects needed
      // for optimistic locking.
      if (config.ObjectsToSerialize != null)
      {
        Dictionary<Locator, Locator> locatorsToStream = new Dictionary<Locator, Locator>();
        foreach (Locator loc in config.ObjectsToSerialize)
          locatorsToStream[loc] = loc;
        foreach (Locator loc in m_Locators.GetLocators())
        {
          if (!locatorsToStream.ContainsKey(loc))
          {
            CanReleaseResult canRelease = new CanReleaseResult();
            if (CanRelease != null) CanRelease(loc, canRelease);
            if (!canRelease.Result)
              locatorsToStream[loc] = loc;
          }
        }
        ExpandOptimisticLockingForSerialization(config, locatorsToStream);
        locsToStream = locatorsToStream.Values;
      }
      else
      {
        locsToStream = m_Locators.GetLocators();
      }
      // The count is taken from the final collection, so it matches the number of records the loop
      // writes.
      writer.Write(locsToStream.Count);
      foreach (CacheLocator l in locsToStream)
      {
        Eco.DataRepresentation.ObjectId.SerializeId(target, l.ObjectId);
        GetClassPolicy(l).DoSerialize(l, target, config);
      }
      // When only some objects are written, every extent is stored as not current, because the
      // stream does not hold every object of each class.
      foreach (bool current in m_ExtentsCurrent)
        writer.Write(current && config.ObjectsToSerialize == null);
    }


    /// <summary>
    /// DoActivate runs first and replaces the dictionary, the policies and the extent array, so
    /// cached objects are discarded. The number of extent flags read equals the current class
    /// count, so the stream must match the current type system.
    /// </summary>
    protected override void DoDeserialize(Stream source)
    {
      DoActivate();

      BinaryReader reader = new BinaryReader(source);

      m_InternalIdCounter = reader.ReadInt32();

      int cnt = reader.ReadInt32();
      for (int i = 0; i < cnt; i++)
      {
        ObjectId id = ObjectId.DeserializeId(source);
        // A locator is created from the id's ClassId when the id is not cached yet; its contents
        // then come from the stream.
        CacheLocator locator = (CacheLocator)GetEnsuredLocatorById(id);
        GetClassPolicy(locator).DoDeserialize(locator, source);
      }

      for (int i = 0; i < m_ExtentsCurrent.Length; i++)
      {
        m_ExtentsCurrent[i] = reader.ReadBoolean();
      }
    }

    /// <summary>
    /// All policies are built before any Pass2 call, so the second pass runs only once every class
    /// has a policy.
    /// </summary>
    protected override void DoActivate()
    {
      EnsurePropertySet(LocatorFactory, "LocatorFactory");
      m_Locators = new LocatorDictionary();
	    
      m_ExtentsCurrent = new bool[TypeSystem.AllClasses.Count];
      m_ClassCachePolicies = new ClassCachePolicy[TypeSystem.AllClasses.Count];	  
      for (int i = 0; i < TypeSystem.AllClasses.Count; i++)
      {
        m_ClassCachePolicies[i] = new ClassCachePolicy(TypeSystem.AllClasses[i], this);
        m_ExtentsCurrent[i] = false;
      }
	  
      for (int i = 0; i < TypeSystem.AllClasses.Count; i++)
        m_ClassCachePolicies[i].Pass2();
    }
    
    private void OnDirtyChanged(CacheLocator locator)
    {
      if (DirtyChanged != null)
        DirtyChanged(this, new LocatorEventArgs(locator));
    }

    public IClass GetUmlClass(Locator locator)
    {
      return ((CacheLocator)locator).UmlClass;
    }

    public ObjectId GetIdByLocator(CacheLocator locator)
    {
      return locator.ObjectId;
    }

    public ClassCachePolicy GetClassPolicy(CacheLocator locator)
    {
      // Indexes the policies directly, without the EnsureActive call that the IClass overload
      // makes.
      return m_ClassCachePolicies[locator.UmlClass.InternalIndex];
    }

    /// <summary>
    /// When the locator has no contents yet, the class policy creates them with the new-object flag
    /// false and the current Persistent setting. The value CreateContent returns is what this
    /// method returns.
    /// </summary>
    public object[] GetObjectContents(CacheLocator locator)
    {
      object[] contents = locator.Contents;
      if (contents == null)
        contents = GetClassPolicy(locator).CreateContent(locator, false, Persistent);
      return contents;
    }

    public bool GetMemberHasFetchedValue(CacheLocator locator, IStructuralFeature structuralFeature)
    {
      return GetMemberPolicy(structuralFeature).GetHasOldValue(GetObjectContents(locator));
    }


    public void MemberChanged(CacheLocator locator, IStructuralFeature structuralFeature)
    {
      if (ValueChanged != null)
        ValueChanged(locator, structuralFeature);
    }
    public void OnExistenceChanged(CacheLocator locator)
    {
      if (ExistenceChanged != null) ExistenceChanged(this, new LocatorEventArgs(locator));
    }

    /// <summary>
    /// Ids in the list that have no cached locator are skipped. Cached ones are moved to the
    /// translated id, and the final argument is false here but true in SetObjectId.
    /// </summary>
    public void ApplyTranslationList(IdTranslationList IdTranslationList)
    {
      EnsureActive();
      foreach (ObjectId id in IdTranslationList.OldIds)
      {
        CacheLocator locator = m_Locators[id];
        if (locator != null)
          m_Locators.UpdateID(locator, IdTranslationList.TranslateToNewId(id), false);
      }
    }

    public void SetObjectId(Locator locator, ObjectId newId)
    {
      EnsureActive();

      m_Locators.UpdateID((CacheLocator)locator, newId, true);
    }

    public void SetExistenceState(Locator locator, ExistenceState value)
    {
      CacheLocator cl = (CacheLocator)locator;
      GetClassPolicy(cl).SetExistenceState(GetObjectContents(cl), cl, value);
    }
    public ExistenceState GetExistenceState(Locator locator)
    {
      CacheLocator cl = (CacheLocator)locator;
      return GetClassPolicy(cl).GetExistenceState(GetObjectContents(cl));
    }

    public void SetPersistenceState(Locator locator, PersistenceState value)
    {
      CacheLocator cl = (CacheLocator)locator;
      GetClassPolicy(cl).SetPersistenceState(GetObjectContents(cl), cl, value);
    }
    public PersistenceState GetPersistenceState(Locator locator)
    {
      CacheLocator cl = (CacheLocator)locator;
      return GetClassPolicy(cl).GetPersistenceState(GetObjectContents(cl));
    }

    /// <summary>
    /// New objects and objects that no longer exist cannot be destroyed and raise an exception.
    /// Otherwise the locator is removed only if a CanRelease handler sets Result to true; if not,
    /// the call does nothing and throws nothing.
    /// </summary>
    public void DestroyObject(Locator locator)
    {
      if (GetPersistenceState(locator) == PersistenceState.New
        || GetExistenceState(locator) == ExistenceState.NonExisting)
        throw new InvalidOperationException(HandlesStringRes.sObjectNotDestroyable);

      CanReleaseResult canRelease = new CanReleaseResult();
      if (CanRelease != null) CanRelease(locator, canRelease);
      if (canRelease.Result)
        m_Locators.Remove((CacheLocator)locator);
    }

    public void SetCurrentValue(Locator locator, IStructuralFeature StructuralFeature, object value)
    {
      CacheLocator cl = (CacheLocator)locator;
      GetMemberPolicy(StructuralFeature).SetCurrentValue(cl, value);
    }
    public object GetCurrentValue(CacheLocator locator, IStructuralFeature structuralFeature)
    {
      return GetMemberPolicy(structuralFeature).GetCurrentValue(locator);
    }


    public PersistenceState GetMemberPersistenceState(CacheLocator locator, IStructuralFeature structuralFeature)
    {
      MemberCachePolicy policy = GetMemberPolicy(structuralFeature);
      object[] contents = GetObjectContents(locator);
      return policy.GetPersistenceState(contents);
    }

    public void SetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature, PersistenceState value)
    {
      CacheLocator cl = (CacheLocator)locator;
      GetMemberPolicy(structuralFeature).SetPersistenceState(GetObjectContents(cl), cl, value);
    }

    public Locator CreateNewObject(IClass umlClass)
    {
      CacheLocator loc = LocatorFactory.CreateLocator(umlClass);
      InitializeLocator(umlClass, loc, null);
      return loc;
    }

    /// <summary>
    /// Example: with the counter at 7 and a class whose InternalIndex is 3, the id is (7, 3) and
    /// the counter becomes 8. The ObjectId setter checks that the id's class index matches the
    /// locator's UmlClass. Contents are created with the new-object flag true before the locator is
    /// added and announced.
    /// </summary>
    private void InitializeLocator(IClass umlClass, CacheLocator loc, ILoopBack loopback)
    {
      loc.ObjectId = new InternalObjectId(m_InternalIdCounter, umlClass.InternalIndex);
      m_InternalIdCounter++;
      GetClassPolicy(loc).CreateContent(loc, true, Persistent, loopback);
      AddLocator(loc);
    }

    public Locator CreateNewObject(IClass umlClass, ILoopBack loopback)
    {

      CacheLocator loc = LocatorFactory.CreateLocator(umlClass, loopback);
      InitializeLocator(umlClass, loc, loopback);
      return loc;
    }

    /// <summary>
    /// Order numbers are only supported on single-valued association ends; anything else throws.
    /// The member policy is then cast to SingleAssociationEndCachePolicy.
    /// </summary>
    public void SetCurrentOrderNo(Locator locator, IStructuralFeature structuralFeature, int orderNo)
    {
      CacheLocator cl = (CacheLocator)locator;
      if (structuralFeature.FeatureType != FeatureType.AssociationEnd || !structuralFeature.Multiplicity.IsSingle)
        throw new InvalidOperationException(HandlesStringRes.sCannotSetOrderNo_NotAReference);

      ((SingleAssociationEndCachePolicy)GetMemberPolicy(structuralFeature)).SetOrderNo_cache(orderNo, cl);
    }

    /// <summary>
    /// Runs the same check and the same SetOrderNo_cache call as SetCurrentOrderNo.
    /// </summary>
    public void SetCurrentAndFetchedOrderNo(Locator locator, IStructuralFeature StructuralFeature, int orderNo)
    {
      CacheLocator cl = (CacheLocator)locator;
      if (StructuralFeature.FeatureType != FeatureType.AssociationEnd || !StructuralFeature.Multiplicity.IsSingle)
        throw new InvalidOperationException(HandlesStringRes.sCannotSetOrderNo_NotAReference);

      ((SingleAssociationEndCachePolicy)this.GetMemberPolicy(StructuralFeature)).SetOrderNo_cache(orderNo, cl);
    }

    public int GetCurrentOrderNo(Locator locator, IStructuralFeature StructuralFeature)
    {
      CacheLocator cl = (CacheLocator)locator;
      if (StructuralFeature.FeatureType != FeatureType.AssociationEnd || !StructuralFeature.Multiplicity.IsSingle)
        throw new InvalidOperationException(HandlesStringRes.sCannotSetOrderNo_NotAReference);

      return ((SingleAssociationEndCachePolicy)GetMemberPolicy(StructuralFeature)).GetOrderNo(cl);
    }

    public event Eco.Cache.ValueChangedDelegate ValueChanged;

    public event LocatorEventHandler ExistenceChanged;

    /// <summary>
    /// For an unknown id this returns whatever the dictionary indexer yields; GetEnsuredLocatorById
    /// treats a null result as not cached.
    /// </summary>
    public Locator GetLocatorById(ObjectId objectId)
    {
      EnsureActive();
      return m_Locators[objectId];
    }

    /// <summary>
    /// Makes no active check. A new locator gets its class from objectID.ClassId and starts without
    /// contents, which GetObjectContents creates on first access.
    /// </summary>
    public Locator GetEnsuredLocatorById(ObjectId objectID)
    {
      CacheLocator locator = m_Locators[objectID];
      if (locator == null)
      {
        IClass umlClass = TypeSystem.AllClasses[objectID.ClassId];
        locator = LocatorFactory.CreateLocator(umlClass);
        locator.ObjectId = objectID;
        AddLocator(locator);
      }
      return locator;
    }

    public ObjectId GetIdByLocator(Locator locator)
    {
      return GetIdByLocator((CacheLocator)locator);
    }

    /// <summary>
    /// Falls back to the current value when the member has no old value, so callers always get a
    /// value.
    /// </summary>
    public object GetFetchedValue(CacheLocator locator, IStructuralFeature structuralFeature)
    {
      if (GetMemberHasFetchedValue(locator, structuralFeature))
        return GetMemberPolicy(structuralFeature).GetFetchedValue(locator);
      else
        return GetCurrentValue(locator, structuralFeature);
    }

    public bool GetExtentIsCurrent(IClass c)
    {
      return m_ExtentsCurrent[c.InternalIndex];
    }

    /// <summary>
    /// The event fires only when the flag changes from true to false, so repeated calls stay
    /// silent.
    /// </summary>
    public void InvalidateExtent(IClass umlClass)
    {
      if (m_ExtentsCurrent[umlClass.InternalIndex])
      {
        m_ExtentsCurrent[umlClass.InternalIndex] = false;
        if (ExtentInvalidated != null)
          ExtentInvalidated(umlClass);
      }
    }

    public void SetExtentCurrent(IClass umlClass)
    {
      m_ExtentsCurrent[umlClass.InternalIndex] = true;
    }

    public ICollection<Locator> DeleteStack
    {
      get { return m_DeleteStack; }
    }

    public int GetTimestamp(Locator locator)
    {
      CacheLocator l = (CacheLocator)locator;
      return GetClassPolicy(l).GetVersion(GetObjectContents(l));
    }

    public bool IsPersistent(Locator locator)
    {
      CacheLocator l = (CacheLocator)locator;
      return GetClassPolicy(l).GetPersistent(GetObjectContents(l));
    }

    /// <summary>
    /// A locator that is not a CacheLocator gives false instead of a cast exception.
    /// </summary>
    public bool Contains(Locator locator)
    {
      EnsureActive();
      CacheLocator l = locator as CacheLocator;
      return l != null && m_Locators.ContainsInstance(l);
    }

    public void SetFetchedValue(Locator locator, IStructuralFeature structuralFeature, object value)
    {
      GetMemberPolicy(structuralFeature).SetFetchedValue((CacheLocator)locator, value);
    }

    public void SetTimestamp(Locator locator, int value)
    {
      CacheLocator l = (CacheLocator)locator;
      GetClassPolicy(l).SetVersion(GetObjectContents(l), value);
    }

    public void SetCurrentAndFetchedValue(Locator locator, IStructuralFeature structuralFeature, object value)
    {
      CacheLocator cl = (CacheLocator)locator;
      GetMemberPolicy(structuralFeature).SetCurrentAndFetchedValue(value, cl);
    }

    public bool IsActive
    {
      get { return State == EcoSpacePartState.Active; }
    }

    /// <summary>
    /// Copies the locators into a new array, so callers hold a snapshot separate from the
    /// dictionary.
    /// </summary>
    public Locator[] GetAllLocators()
    {
      EnsureActive();
      ICollection locatorsCollection = m_Locators.GetLocators();			
			Locator[] locators = new Locator[locatorsCollection.Count];
			locatorsCollection.CopyTo(locators, 0);

      return locators;
    }

    public event ExtentChangedEventHandler ExtentInvalidated;

    public event Eco.Cache.LocatorEventHandler LocatorAdded;

    public event LocatorEventHandler DirtyChanged;

    public event CanReleaseDelegate CanRelease;

    public bool IsDirty(Eco.Cache.Locator locator)
    {
      CacheLocator cl = (CacheLocator)locator;
      object[] contents = GetObjectContents(cl);
      return contents != null && GetClassPolicy(cl).GetDirty(contents);
    }

    public bool IsDefaultFetched(Locator locator)
    {
      CacheLocator cl = (CacheLocator)locator;
      object[] contents = GetObjectContents(cl);
      return contents != null && GetClassPolicy(cl).GetDefaultFetched(contents);
    }

    /// <summary>
    /// Calls EnsureActive only while the policies have not been built, then indexes by
    /// InternalIndex.
    /// </summary>
    public ClassCachePolicy GetClassPolicy(IClass Class_)
    {
      if (m_ClassCachePolicies == null)
        EnsureActive();
      return m_ClassCachePolicies[Class_.InternalIndex];
    }    

    /// <summary>
    /// Finds the member's policy through the class that owns the feature, so the feature's Owner
    /// must be an IClass.
    /// </summary>
    public MemberCachePolicy GetMemberPolicy(IStructuralFeature member)
    {
      return GetClassPolicy((Eco.UmlRt.IClass)member.Owner).GetMemberPolicy(member);
    }

    /// <summary>
    /// Uses the same single-end check as the setters. It returns the fetched order number when the
    /// member has an old value and the current one otherwise, which mirrors GetFetchedValue.
    /// </summary>
    public int GetFetchedOrderNo(Locator locator, IStructuralFeature structuralFeature)
    {
      CacheLocator cl = (CacheLocator)locator;
      if (structuralFeature.FeatureType != FeatureType.AssociationEnd || !structuralFeature.Multiplicity.IsSingle)
        throw new InvalidOperationException(HandlesStringRes.sCannotSetOrderNo_NotAReference);

      if (GetMemberHasFetchedValue(cl, structuralFeature))
        return ((SingleAssociationEndCachePolicy)GetMemberPolicy(structuralFeature)).GetFetchedOrderNo(cl);
      else
        return ((SingleAssociationEndCachePolicy)GetMemberPolicy(structuralFeature)).GetOrderNo(cl);
    }

    public bool GetMemberHasFetchedValue(Locator locator, IStructuralFeature structuralFeature)
    {
      CacheLocator cl = (CacheLocator)locator;
      return GetMemberHasFetchedValue(cl, structuralFeature);
    }

    public object GetFetchedValue(Locator locator, IStructuralFeature structuralFeature)
    {
      return GetFetchedValue((CacheLocator)locator, structuralFeature);
    }

    public object GetCurrentValue(Locator locator, IStructuralFeature structuralFeature)
    {
      return GetCurrentValue((CacheLocator)locator, structuralFeature); ;
    }

    /// <summary>
    /// Checks that the cache is active before passing the call to the CacheLocator overload.
    /// </summary>
    public PersistenceState GetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature)
    {
      EnsureActive();
      return GetMemberPersistenceState((CacheLocator)locator, structuralFeature);
    }
  }



  /// <summary>
  /// A Locator that carries an object's contents array and its ObjectId. Id and ObjectId read the
  /// same field.
  /// </summary>
  public abstract class CacheLocator : Locator
  {
    private object[] m_Contents;

    public object[] Contents
    {
      get { return m_Contents; }
      set { m_Contents = value; }
    }

    private ObjectId m_Id = null;

    public override ObjectId Id
    {
      get { return m_Id; }
    }

    public ObjectId ObjectId
    {
      get { return m_Id; }
      set
      {
        // Rejects an id whose ClassId differs from this locator's class index, so a locator's id
        // always names its own class. A null value throws here because ClassId is read.
        if (value.ClassId != UmlClass.InternalIndex)
          throw new System.Exception("Internal error, wrong Id or wrong class");
        m_Id = value;
      }
    }

    /// <summary>
    /// Supplied by concrete locators. The cache uses its InternalIndex to pick the class policy.
    /// </summary>
    public abstract IClass UmlClass { get; }
  }
}
