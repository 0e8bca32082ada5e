/*
 * Keeps a list of pending synchronisation changes against the object cache: member changes, object
 * creations and deletions, link conflicts and an all-changed marker. Callers choose an Action on
 * each change and then apply them. The Add methods append under a lock on the handler, and
 * GetChanges hands out a snapshot. ApplyAll first batch-loads the database values that member
 * changes need through the persistence mapper, then calls Apply on each change; a change removes
 * itself from the list once its action succeeds. The list, the version the changes are current to
 * and the versions to ignore are written to a binary stream, with object references stored as
 * ObjectIds and mapped back to cache locators when read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using Eco.Cache;

using Eco.DataRepresentation;

using Eco.ObjectRepresentation;

using Eco.Persistence;

using Eco.Services;

using Eco.Support;

using Eco.UmlRt;

using Strings = Eco.Interfaces.InterfacesStringRes;

namespace Eco.Framework.DefaultImpl
{
  public sealed class ChangeHandlerImpl : EcoSpacePartWithTypeSystem, IChangeHandler
  {
    public ChangeHandlerImpl(IEcoTypeSystem typeSystem)
      : base(typeSystem)
    {
    }

    /// <summary>
    /// Checks that Cache and ObjectRepresentationProvider were assigned, then starts with an empty
    /// change list, SyncVersion.None as the current version and no ignored versions.
    /// PersistenceMapper is not checked here because only FetchNewDbValues uses it.
    /// </summary>
    protected override void DoActivate()
    {
      EnsurePropertySet(m_Cache, "Cache");
      EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
      m_List = new List<IChange>();
      m_ChangesCurrentTo = SyncVersion.None;
      m_IgnoreVersions = new List<SyncVersion>();
    }

    /// <summary>
    /// With both lists set to null, the Add methods, GetChanges and IgnoreVersion cannot be used
    /// again until DoActivate has recreated the lists.
    /// </summary>
    protected override void DoDeactivate()
    {
      m_List = null;
      m_IgnoreVersions = null;
    }

    /// <summary>
    /// A SyncVersion is written as its 16 Guid bytes followed by the 32-bit version number, 20
    /// bytes in all. ReadSyncVersion reads the same fields in the same order.
    /// </summary>
    private void Write(SyncVersion sv, BinaryWriter writer)
    {
      writer.Write(sv.Guid.ToByteArray());
      writer.Write(sv.Version);
    }

    private SyncVersion ReadSyncVersion(BinaryReader reader)
    {
      Guid guid = new Guid(reader.ReadBytes(16));
      int version = reader.ReadInt32();
      return new SyncVersion(version, guid);
    }

    /// <summary>
    /// Stream layout is ChangesCurrentTo, the ignored-version count and each ignored version, then
    /// the change count and, for each change, its ChangeKind as an int followed by that change's
    /// own data. DoDeserialize reads the same sequence.
    /// </summary>
    protected override void DoSerialize(Stream target, EcoSpaceSerializationConfig config)
    {
      var br = new BinaryWriter(target);
      Write(m_ChangesCurrentTo, br);
      br.Write(m_IgnoreVersions.Count);
      foreach(SyncVersion sv in m_IgnoreVersions)
      {
        Write(sv, br);
      }
      br.Write(m_List.Count);
      // Each entry is cast to Change, because entries are only created as Change subclasses,
      // either by the Add methods or during deserialization.
      foreach(Change c in m_List)
      {
        br.Write((int)c.Kind);
        // The change's data goes onto the raw stream straight after the kind integer; each
        // subclass writes through its own writer and formatter.
        c.Serialize(target);
      }
    }

    /// <summary>
    /// Deserialized state replaces the current state rather than merging with it.
    /// </summary>
    protected override void DoDeserialize(Stream source)
    {
      // Calling DoActivate creates fresh lists. It also re-checks that Cache is set, which every
      // change's stream constructor needs to turn stored ObjectIds back into locators.
      DoActivate();
      var br = new BinaryReader(source);
      m_ChangesCurrentTo = this.ReadSyncVersion(br);
      int n = br.ReadInt32();
      for(int i = 0; i < n; ++i)
        m_IgnoreVersions.Add(this.ReadSyncVersion(br));
      int len = br.ReadInt32();
      for(int i = 0; i < len; ++i)
      {
        // The kind read here selects which subclass constructor parses the rest of that change's
        // bytes. Every constructor first reads the base action and applied fields, then its own
        // fields.
        ChangeKind ck = (ChangeKind)br.ReadInt32();
        Change change = null;
        switch (ck)
        {
          case ChangeKind.AllChange:
            change = new AllChange(source, this);
            break;
          case ChangeKind.Conflict:
            change = new LinkConflict(source, this);
            break;
          case ChangeKind.MemberChange:
            change = new MemberChange(source, this);
            break;
          case ChangeKind.ObjectCreatedChange:
            change = new ObjectCreatedChange(source, this);
            break;
          case ChangeKind.ObjectDeletedChange:
            change = new ObjectDeletedChange(source, this);
            break;
        }
        m_List.Add(change);
      }
    }

    public ICache Cache
    {
      get
      {
        return m_Cache;
      }
      set
      {
        m_Cache = value;
      }
    }

    public IObjectRepresentationProvider ObjectRepresentationProvider
    {
      get
      {
        return m_ObjRepProv;
      }
      set
      {
        m_ObjRepProv = value;
      }
    }

    /// <summary>
    /// Only FetchNewDbValues uses the mapper, to load current database values for member changes.
    /// </summary>
    public IPersistenceMapper PersistenceMapper
    {
      get
      {
        return m_PersistenceMapper;
      }
      set
      {
        m_PersistenceMapper = value;
      }
    }

    /// <summary>
    /// Every Add method locks the handler, the same lock GetChanges and Remove take. Reports are
    /// not merged, so reporting the same member twice gives two separate entries.
    /// </summary>
    public void AddMemberChanged(Locator locator, IStructuralFeature feature)
    {
      lock (this)
      {
        m_List.Add(new MemberChange(locator, feature, this));
      }
    }

    public void AddObjectCreated(ObjectId obj)
    {
      lock (this)
      {
        m_List.Add(new ObjectCreatedChange(obj, this));
      }
    }

    public void AddObjectDeleted(Locator locator)
    {
      lock (this)
      {
        m_List.Add(new ObjectDeletedChange(locator, this));
      }
    }

    public void AddLinkConflict(Locator locator, IAssociationEnd end, Locator newValue)
    {
      lock (this)
      {
        m_List.Add(new LinkConflict(locator, end, newValue, this));
      }
    }

    public void AddAllChanged()
    {
      lock (this)
      {
        m_List.Add(new AllChange(this));
      }
    }

    /// <summary>
    /// Loads database values for the member changes whose action needs one. Members that are not
    /// delayed-fetch are collected by object id and loaded in a single batch, while each
    /// delayed-fetch member is loaded on its own by its feature index. For example, two changes on
    /// object A and one delayed-fetch change on object B give one batch fetch for [A] and one
    /// single-property fetch for B.
    /// </summary>
    void FetchNewDbValues(IChange[] changes)
    {
      // The dictionary serves as a set, so several changes on the same object put its id into the
      // batch only once.
      Dictionary<ObjectId, ObjectId> allIds = new Dictionary<ObjectId, ObjectId>();
      foreach(IChange c in changes)
      {
        MemberChange mc = c as MemberChange;
        if (mc != null && mc.NeedsDbValue)
        {
          ObjectId id = Cache.GetIdByLocator(mc.Locator);
          if (!mc.StructuralFeature.IsDelayedFetch)
            allIds[id] = id;
          else
          {
            Datablock db;
            // A delayed-fetch member is requested explicitly by its index with
            // FetchOnePropertyValue and assigned straight away.
            PersistenceMapper.Fetch(new ObjectIdList(id), out db, new int[] { mc.StructuralFeature.IndexInAllStructuralFeatures }, FetchStrategy.FetchOnePropertyValue);
            mc.SetDbValue(db);
          }
        }
      }
      if (allIds.Keys.Count > 0)
      {
        Datablock db;
        ObjectIdList idl = new ObjectIdList(allIds.Keys);
        // The batch passes no member indexes; SetDbValue then picks each member's value out of the
        // returned datablock by its index.
        PersistenceMapper.Fetch(idl, out db, new int[] { }, FetchStrategy.FetchOnePropertyValue);
        foreach (IChange c in changes)
        {
          MemberChange mc = c as MemberChange;
          // Delayed-fetch changes were already assigned above, so NeedsDbValue is now false for
          // them and only the batched changes read from this datablock.
          if (mc != null && mc.NeedsDbValue)
            mc.SetDbValue(db);
        }
      }
    }

    /// <summary>
    /// Works on a snapshot, so a change removing itself during Apply does not disturb the loop. If
    /// Apply throws, for example KeepLocal on a member that is not Modified, that change stays
    /// pending and unapplied while the remaining changes still run.
    /// </summary>
    public void ApplyAll()
    {
      IChange[] all = GetChanges();
      // An empty list returns before any database fetch is made.
      if (all.Length == 0)
        return;
      // Fetching first loads every needed value in as few mapper calls as possible, instead of
      // each DbValue getter triggering its own fetch.
      this.FetchNewDbValues(all);
      foreach (IChange c in all)
      {
        try
        {
          c.Apply();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// The copy is made under the lock, so the returned array is unaffected by later additions or
    /// removals.
    /// </summary>
    public IChange[] GetChanges()
    {
      IChange[] result;
      lock (this)
      {
        result = new IChange[m_List.Count];
        m_List.CopyTo(result);
        return result;
      }
    }

    /// <summary>
    /// Each change calls this after its Apply succeeds, taking the same lock as the Add methods.
    /// </summary>
    void Remove(Change change)
    {
      lock (this)
      {
        m_List.Remove(change);
      }
    }

    /// <summary>
    /// Setting a new version keeps only the ignored versions whose number is greater than it; only
    /// Version is compared, not the Guid. For example, ignored {5, 8, 12} set to version 8 leaves
    /// {12}. A new list is built rather than filtering the old one in place.
    /// </summary>
    public SyncVersion ChangesCurrentTo
    {
      get { return m_ChangesCurrentTo; }
      set 
      { 
        m_ChangesCurrentTo = value;
        List<SyncVersion> ivOld = this.m_IgnoreVersions;
        this.m_IgnoreVersions = new List<SyncVersion>();
        foreach (SyncVersion sv in ivOld)
          if (sv.Version > value.Version)
            m_IgnoreVersions.Add(sv);
      }
    }

    /// <summary>
    /// Returns a copy, so callers cannot alter the handler's list.
    /// </summary>
    public SyncVersion[] IgnoreVersions
    {
      get {
        SyncVersion[] res = new SyncVersion[m_IgnoreVersions.Count];
        m_IgnoreVersions.CopyTo(res);
        return res;
      }
    }

    /// <summary>
    /// No duplicate check is made, so the same version can be added twice.
    /// </summary>
    public void IgnoreVersion(SyncVersion version)
    {
      m_IgnoreVersions.Add(version);
    }

    /// <summary>
    /// Base class for every change. Action starts as Remove, and under Remove each subclass's Apply
    /// does nothing and leaves the change pending, so an action must be chosen before ApplyAll.
    /// Applied becomes true only after a successful Apply, and later Apply calls then do nothing.
    /// </summary>
    abstract class Change : IChange
    {
      protected ChangeHandlerImpl m_handler;
      public abstract ChangeKind Kind { get; }

      public abstract IElement ChangedElement { get; }
      public abstract IClass ChangedElementType { get; }
      public abstract void Apply();
      public abstract bool IsDirectConflict { get; }

      private ChangeActionKind m_action = ChangeActionKind.Remove;
      public ChangeActionKind Action
      {
        get
        {
          return this.m_action;
        }
        set
        {
          this.m_action = value;
        }
      }
      protected bool m_applied;
      public bool Applied
      {
        get
        {
          return m_applied;
        }
      }

      public Change(ChangeHandlerImpl handler)
      {
        m_handler = handler;
      }

      /// <summary>
      /// Writes the action as an int and then the applied flag. The protected stream constructor
      /// reads the same two fields in the same order, and each subclass calls this first before
      /// appending its own fields.
      /// </summary>
      public virtual void Serialize(Stream target)
      {
          BinaryWriter bw = new BinaryWriter(target);
          bw.Write((int)this.m_action);
          bw.Write(this.m_applied);
      }

      protected Change(Stream source, ChangeHandlerImpl handler)
      {
        m_handler = handler;
        BinaryReader br = new BinaryReader(source);
        this.m_action = (ChangeActionKind)br.ReadInt32();
        this.m_applied = br.ReadBoolean();
      }
    }

    /// <summary>
    /// A change to one member of one object, identified by a cache locator plus a structural
    /// feature. The KeepRemote, KeepLocal and Test actions compare with or copy the member's
    /// current database value.
    /// </summary>
    sealed class MemberChange : Change
    {
      public Locator Locator
      {
        get
        {
          return m_locator;
        }
      }

      public IStructuralFeature StructuralFeature
      {
        get
        {
          return m_feature;
        }
      }

      public override ChangeKind Kind
      {
        get
        {
          return ChangeKind.MemberChange;
        }
      }

      public override IElement ChangedElement
      {
        get 
        {
          return ((IFeatured)m_handler.ObjectRepresentationProvider.IObjectForLocator(m_locator)).Properties[m_feature];
        }
      }

      public override IClass ChangedElementType
      {
        get
        {
          return ((IObjectContainer)m_handler.ObjectRepresentationProvider.IObjectForLocator(m_locator)).UmlClass;
        }
      }

      public override void Apply()
      {
        if (!m_applied)
        {
          bool ok = false;
          switch (this.Action)
          {
            case ChangeActionKind.Ignore:
              ok = true;
              break;
            case ChangeActionKind.RemoteChange:
              // RemoteChange only marks the member Invalid and writes no value, which is why
              // NeedsDbValue does not include this action.
              m_handler.Cache.SetMemberPersistenceState(m_locator, m_feature, PersistenceState.Invalid);
              ok = true;
              break;
            case ChangeActionKind.KeepRemote:
              // KeepRemote has three paths. Members not stored in the object, such as multi-valued
              // ends, are marked Invalid. Single association ends have their database id turned
              // into a locator (a null id gives a null link), set as both current and fetched
              // value, and then marked Unmodified. Any other value, such as an attribute, is
              // copied directly and marked Unmodified.
              SingleAssociationEnd sae1 = this.DbValue as SingleAssociationEnd;
              if (!m_feature.IsStoredInObject)
              { // MultiAssociationEnd
                m_handler.Cache.SetMemberPersistenceState(m_locator, m_feature, PersistenceState.Invalid);
              }
              else if (sae1 != null) // SingleAssociationEnd
              {
                Locator ownerLocator = null;
                if (sae1.Id != null)
                  ownerLocator = m_handler.Cache.GetEnsuredLocatorById(sae1.Id);
                m_handler.Cache.SetCurrentAndFetchedValue(m_locator, m_feature, ownerLocator);

                // An order number of -1 means none was carried, so the cached order number is left
                // unchanged.
                if (sae1.OrderNo != (-1))
                  m_handler.Cache.SetCurrentOrderNo(m_locator, m_feature, sae1.OrderNo);
                m_handler.Cache.SetMemberPersistenceState(m_locator, m_feature, PersistenceState.Unmodified);
              }
              else
              {
                m_handler.Cache.SetCurrentAndFetchedValue(m_locator, m_feature, this.DbValue);
                m_handler.Cache.SetMemberPersistenceState(m_locator, m_feature, PersistenceState.Unmodified);
              }
              ok = true;
              break;
            case ChangeActionKind.KeepLocal:
              // KeepLocal is only allowed on a locally Modified member. The current value is kept
              // and only the fetched value is replaced by the database value, with a single end's
              // id turned into a locator first.
              if (m_handler.Cache.GetMemberPersistenceState(m_locator, m_feature) != PersistenceState.Modified)
                throw new InvalidOperationException(Strings.sKeepOnlyValidForModifiedMembers);
              if (this.DbValue is SingleAssociationEnd)
              {
                SingleAssociationEnd sae = this.DbValue as SingleAssociationEnd;
                Locator ownerLocator = null;
                if (sae.Id != null)
                  ownerLocator = m_handler.Cache.GetEnsuredLocatorById(sae.Id);
                m_handler.Cache.SetFetchedValue(m_locator, m_feature, ownerLocator);
              }
              else
                m_handler.Cache.SetFetchedValue(m_locator, m_feature, this.DbValue);
              ok = true;
              break;
            // Test removes the change only when the cached fetched value already equals the
            // database value. Attributes use object.Equals. Single ends compare ObjectIds, and
            // also order numbers when one is present. Multi ends need equal counts, then compare
            // position by position when ordered or by containment when unordered; for example, old
            // [A,B] and new [B,A] pass unordered but fail ordered.
            case ChangeActionKind.Test:
              if (this.StructuralFeature.FeatureType == FeatureType.Attribute)
                ok = object.Equals(m_handler.Cache.GetFetchedValue(m_locator, m_feature), DbValue);
              else
                if (this.StructuralFeature.Multiplicity.IsSingle)
                {
                  Locator me = m_handler.Cache.GetFetchedValue(m_locator, m_feature) as Locator;
                  ObjectId oid = null;
                  if (me != null)
                    oid = m_handler.Cache.GetIdByLocator(me);
                  SingleAssociationEnd nw = (this.DbValue as SingleAssociationEnd);
                  // The reference comparison treats two null ids as equal before Equals is called
                  // on a non-null id.
                  ok = (object)oid == (object)nw.Id || (oid != null && oid.Equals(nw.Id));
                  if (nw.OrderNo != -1 && ok)
                  {
                    int oldOrder = m_handler.Cache.GetFetchedOrderNo(m_locator, m_feature);
                    ok = oldOrder == nw.OrderNo;
                  }
                }
                else
                {
                  IList oldList = m_handler.Cache.GetFetchedValue(m_locator, m_feature) as IList;
                  ObjectIdList newList = null;
                  // An indirect multi end's ids come from List1 and a plain multi end's from List.
                  // Any other value leaves newList null, and ok stays false.
                  if (this.DbValue is IndirectMultiAssociationEnd)
                    newList = (this.DbValue as IndirectMultiAssociationEnd).List1;
                  else if (this.DbValue is MultiAssociationEnd)
                    newList = (this.DbValue as MultiAssociationEnd).List;
                  if (oldList != null && newList != null)
                  {
                    if (oldList.Count != newList.Count)
                      ok = false;
                    else
                    {
                      ok = true;
                      if ((this.StructuralFeature as IAssociationEnd).Ordering == OrderingKind.Ordered)
                      {
                        for (int i = 0; i < oldList.Count; ++i)
                          if (!newList[i].Equals(m_handler.Cache.GetIdByLocator((Locator)oldList[i])))
                            ok = false;
                      }
                      else
                      {
                        foreach (Locator oldLocator in oldList)
                        {
                          // Counts are already equal here, so each old id only needs to appear
                          // somewhere in the new list.
                          if (!newList.Contains(m_handler.Cache.GetIdByLocator(oldLocator)))
                            ok = false;
                        }
                      }
                    }
                  }
                }
              break;
            case (ChangeActionKind.Remove):
              break;
          }
          // A successful action takes the change off the handler's list and marks it applied;
          // otherwise it stays pending for another attempt with a different action.
          if (ok)
          {
            m_handler.Remove(this);
            m_applied = true;
          }
        }
      }

      object m_dbValue;
      bool m_dbValueAssigned;
      /// <summary>
      /// Reading the value before FetchNewDbValues has run triggers a fetch for this change alone.
      /// </summary>
      public object DbValue
      {
        get
        {
          if (!DbValueAssigned)
            m_handler.FetchNewDbValues(new IChange[] {this});
          return m_dbValue;
        }
      }

      /// <summary>
      /// Only the three actions that read DbValue ask for a fetch, so Ignore, RemoteChange and
      /// Remove changes cost no database access.
      /// </summary>
      public bool NeedsDbValue
      {
        get
        {
          return !DbValueAssigned &&
            (this.Action == ChangeActionKind.KeepRemote ||
            this.Action == ChangeActionKind.Test ||
            this.Action == ChangeActionKind.KeepLocal);
        }
      }

      public bool DbValueAssigned
      {
        get
        {
          return m_dbValueAssigned;
        }
      }

      /// <summary>
      /// Looks up the object's contents in the datablock by its id. An object the database reports
      /// as Deleted yields null; otherwise the member is read at the feature's index. The assigned
      /// flag is set even for null, so no refetch follows.
      /// </summary>
      public void SetDbValue(Datablock datablock)
      {
        ObjectId id = m_handler.Cache.GetIdByLocator(this.Locator);
        ObjectContents oc = datablock.GetObjectContents(id);
        if (oc.ExistenceState == Eco.DataRepresentation.ExistenceState.Deleted)
          m_dbValue = null;
        else
          m_dbValue = oc.GetMember(this.StructuralFeature.IndexInAllStructuralFeatures);
        m_dbValueAssigned = true;
      }

      /// <summary>
      /// A conflict is direct when the same member also has unsaved local modifications.
      /// </summary>
      public override bool IsDirectConflict
      {
        get
        {
          return m_handler.Cache.GetMemberPersistenceState(m_locator, m_feature) == PersistenceState.Modified;
        }
      }

      public MemberChange(Locator locator, IStructuralFeature feature, ChangeHandlerImpl handler)
        : base(handler)
      {
        this.m_locator = locator;
        this.m_feature = feature;
      }

      /// <summary>
      /// After the base fields come the feature index, the object's ObjectId, the assigned flag
      /// and, only if assigned, the database value. Attributes are written with
      /// SerializationSupport honouring AllowNull; association values go through BinaryFormatter.
      /// </summary>
      public override void Serialize(Stream target)
      {
        base.Serialize(target);
        BinaryWriter bw = new BinaryWriter(target);
        BinaryFormatter bf = new BinaryFormatter();
        bw.Write(this.m_feature.IndexInAllStructuralFeatures);
        bf.Serialize(target, m_handler.Cache.GetIdByLocator(m_locator));
        // DbValueAssigned is checked rather than DbValue, so serializing never triggers a database
        // fetch.
        bw.Write(this.DbValueAssigned);
        if (this.DbValueAssigned)
        {
          IAttribute attr = this.m_feature as IAttribute;
          if (attr != null)
            SerializationSupport.Write(target, this.m_dbValue, attr.AllowNull);
          else
            bf.Serialize(target, this.m_dbValue);
        }
      }

      /// <summary>
      /// The locator is ensured for the stored id, creating it if the cache lacks it. The feature
      /// is then resolved by index among the structural features of that object's class, so writer
      /// and reader must share the same model.
      /// </summary>
      public MemberChange(Stream source, ChangeHandlerImpl handler)
        : base(source, handler)
      {
        BinaryReader br = new BinaryReader(source);
        BinaryFormatter bf = new BinaryFormatter();
        int indX = br.ReadInt32();
        ObjectId id = bf.Deserialize(source) as ObjectId;
        m_locator = m_handler.Cache.GetEnsuredLocatorById(id);
        m_feature = m_handler.Cache.GetUmlClass(m_locator).AllStructuralFeatures[indX];
        m_dbValueAssigned = br.ReadBoolean();
        if (m_dbValueAssigned)
        {
          IAttribute attr = m_feature as IAttribute;
          if (attr != null)
            m_dbValue = SerializationSupport.Read(source, attr.Type_.ObjectType, attr.AllowNull);
          else
            m_dbValue = bf.Deserialize(source);
        }
      }

      Locator m_locator;
      IStructuralFeature m_feature;
    }

    /// <summary>
    /// Records that an object was created remotely, held by ObjectId because no cache locator may
    /// exist for it yet.
    /// </summary>
    sealed class ObjectCreatedChange : Change
    {
      public override ChangeKind Kind
      {
        get
        {
          return ChangeKind.ObjectCreatedChange;
        }
      }

      public override IElement ChangedElement
      {
        get 
        {
          return null;
        }
      }

      public override IClass ChangedElementType
      {
        get
        {
          // The class is found in the type system by the id's ClassId, without touching the cache.
          return m_handler.TypeSystem.AllClasses[m_id.ClassId];
        }
      }

      public override void Apply()
      {
        if (!m_applied)
        {
          bool ok = false;
          switch (this.Action)
          {
            case ChangeActionKind.Ignore:
              ok = true;
              break;
            case ChangeActionKind.RemoteChange:
            case ChangeActionKind.KeepLocal:
            case ChangeActionKind.KeepRemote:
              // locator will be created if it does not exist already.!
              // this is in order not to break locator sequence. Otherwise
              // trouble if the object is deleted again..
              m_handler.Cache.GetEnsuredLocatorById(m_id);
              ok = true;
              break;
            // Test leaves ok false, so Test never removes a creation change.
            case ChangeActionKind.Test:
              break;
            case (ChangeActionKind.Remove):
              break;
          }
          if (ok)
          {
            m_handler.Remove(this);
            m_applied = true;
          }
        }
      }

      public override bool IsDirectConflict
      {
        get
        {
          return false;
        }
      }
      public ObjectCreatedChange(ObjectId id, ChangeHandlerImpl handler)
        : base(handler)
      {
        m_id = id;
      }

      /// <summary>
      /// Only the ObjectId follows the base fields; the stream constructor reads it back in the
      /// same order.
      /// </summary>
      public override void Serialize(Stream target)
      {
        base.Serialize(target);
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(target, this.m_id);
      }

      public ObjectCreatedChange(Stream source, ChangeHandlerImpl handler)
        : base(source, handler)
      {
        BinaryFormatter bf = new BinaryFormatter();
        this.m_id = bf.Deserialize(source) as ObjectId;
      }
      
      ObjectId m_id;
    }

    /// <summary>
    /// Records that an object held in the cache was deleted in the database.
    /// </summary>
    sealed class ObjectDeletedChange : Change
    {
      public override ChangeKind Kind
      {
        get
        {
          return ChangeKind.ObjectDeletedChange;
        }
      }

      public override IElement ChangedElement
      {
        get 
        {
          return m_handler.ObjectRepresentationProvider.IObjectForLocator(m_locator);
        }
      }

      public override IClass ChangedElementType
      {
        get
        {
          return ((IObjectContainer)m_handler.ObjectRepresentationProvider.IObjectForLocator(m_locator)).UmlClass;
        }
      }

      public override void Apply()
      {
        if (!m_applied)
        {
          bool ok = false;
          switch (this.Action)
          {
            case ChangeActionKind.Ignore:
              ok = true;
              break;
            case ChangeActionKind.RemoteChange:
            case ChangeActionKind.KeepRemote:
              // For RemoteChange and KeepRemote, every association end stored in the object that
              // is not locally Modified is cleared and marked Unmodified, while locally modified
              // ends keep their values. The object is then marked Deleted and Unmodified.
              IClass c = m_handler.Cache.GetUmlClass(m_locator);
              IStructuralFeatureCollection sfs = c.AllStructuralFeatures;
              for (int i = 0; i < sfs.Count; ++i)
              {
                IStructuralFeature sf = sfs[i];
                if (sf.FeatureType == FeatureType.AssociationEnd)
                  if (sf.IsStoredInObject) // Change not needed for other association ends, because they'll be deleted from the db anyway
                    if (m_handler.Cache.GetMemberPersistenceState(m_locator, sf) != PersistenceState.Modified)
                    {
                      m_handler.Cache.SetCurrentAndFetchedValue(m_locator, sf, null);
                      m_handler.Cache.SetMemberPersistenceState(m_locator, sf, PersistenceState.Unmodified);
                    }
              }
              m_handler.Cache.SetExistenceState(m_locator, Eco.Cache.ExistenceState.Deleted);
              m_handler.Cache.SetPersistenceState(m_locator, PersistenceState.Unmodified);
              ok = true;
              break;
            case ChangeActionKind.KeepLocal:
              // KeepLocal is only valid when the object is already deleted locally; it just resets
              // the object's persistence state to Unmodified.
              if (m_handler.Cache.GetExistenceState(m_locator) != Eco.Cache.ExistenceState.Deleted)
                throw new InvalidOperationException(Strings.sKeepOnlyValidForDeletedObjects);
              m_handler.Cache.SetPersistenceState(m_locator, PersistenceState.Unmodified);
              ok = true;
              break;
            // Test leaves ok false, so Test never removes a deletion change.
            case ChangeActionKind.Test:
              break;
            case (ChangeActionKind.Remove):
              break;
          }
          if (ok)
          {
            m_handler.Remove(this);
            m_applied = true;
          }
        }
      }

      public override bool IsDirectConflict
      {
        get
        {
          // A conflict is direct when the object itself has unsaved local modifications.
          return m_handler.Cache.GetPersistenceState(m_locator) == PersistenceState.Modified;
        }
      }
      public ObjectDeletedChange(Locator locator, ChangeHandlerImpl handler)
        : base(handler)
      {
        this.m_locator = locator;
      }

      public override void Serialize(Stream target)
      {
        base.Serialize(target);
        BinaryFormatter bf = new BinaryFormatter();
        // The locator is stored as its ObjectId; the stream constructor maps it back with
        // GetEnsuredLocatorById.
        bf.Serialize(target, m_handler.Cache.GetIdByLocator(m_locator));
      }

      public ObjectDeletedChange(Stream source, ChangeHandlerImpl handler)
        : base(source, handler)
      {
        BinaryFormatter bf = new BinaryFormatter();
        ObjectId id = bf.Deserialize(source) as ObjectId;
        m_locator = m_handler.Cache.GetEnsuredLocatorById(id);
      }

      Locator m_locator;
    }

    /// <summary>
    /// A link conflict between the object at m_locator, reached through end m_end, and the object
    /// m_newValue, reached through the opposite end.
    /// </summary>
    sealed class LinkConflict : Change
    {
      public override ChangeKind Kind
      {
        get
        {
          return ChangeKind.Conflict;
        }
      }
      public override IElement ChangedElement
      {
        get 
        {
          return ((IFeatured)m_handler.ObjectRepresentationProvider.IObjectForLocator(m_locator)).
            Properties[m_end];
        }
      }

      public override IClass ChangedElementType
      {
        get
        {
          return ((IObjectContainer)m_handler.ObjectRepresentationProvider.IObjectForLocator(m_locator)).UmlClass;
        }
      }

      /// <summary>
      /// Ends stored in the object have their current and fetched values cleared before being
      /// marked Invalid. Other ends are only marked Invalid.
      /// </summary>
      private void InvalidateLink(Locator owner, IAssociationEnd ae)
      {
        if (ae.IsStoredInObject)
          m_handler.Cache.SetCurrentAndFetchedValue(owner, ae, null);
        m_handler.Cache.SetMemberPersistenceState(owner, ae, PersistenceState.Invalid);
      }
      public override void Apply()
      {
        if (!m_applied)
        {
          bool ok = false;
          IAssociationEnd opposite = m_end.OppositeEnd;
          switch (this.Action)
          {
            case ChangeActionKind.Ignore:
              ok = true;
              break;
            case ChangeActionKind.RemoteChange:
            case ChangeActionKind.KeepRemote:
              // If the opposite end is single, the object that m_newValue currently links to also
              // has its m_end invalidated. For example, with N linked locally to X and a conflict
              // recorded for L, X.m_end, L.m_end and N's opposite end all become Invalid.
              if (opposite.Multiplicity.IsSingle)
              {
                Locator oldLinked = m_handler.Cache.GetCurrentValue(m_newValue, opposite) as Locator;
                if (oldLinked != null)
                {
                  InvalidateLink(oldLinked, this.m_end);
                }
              }
              InvalidateLink(m_locator, this.m_end);
              InvalidateLink(m_newValue, opposite);
              ok = true;
              break;
            case ChangeActionKind.KeepLocal:
              // KeepLocal requires a direct conflict. It records m_newValue as the fetched value
              // of m_locator's end with a null current value and marks that end Modified, while
              // m_newValue's opposite end becomes Unmodified.
              if (!IsDirectConflict)
                throw new InvalidOperationException(Strings.sKeepOnlyValidForModifiedMembers);
              m_handler.Cache.SetFetchedValue(m_locator, m_end, m_newValue);
              m_handler.Cache.SetCurrentValue(m_locator, m_end, null);
              m_handler.Cache.SetMemberPersistenceState(m_locator, m_end, PersistenceState.Modified);
              m_handler.Cache.SetMemberPersistenceState(m_newValue, opposite, PersistenceState.Unmodified);
              ok = true;
              break;
            case ChangeActionKind.Test:
              // Not valid for Conflict
              break;
            case (ChangeActionKind.Remove):
              break;
          }
          if (ok)
          {
            m_handler.Remove(this);
            m_applied = true;
          }
        }
      }

      /// <summary>
      /// Only a single-valued opposite end can be in direct conflict: it is one when the object
      /// m_newValue currently links to has its m_end member locally Modified.
      /// </summary>
      public override bool IsDirectConflict
      {
        get 
        {
          if (!m_end.OppositeEnd.Multiplicity.IsSingle)
            return false;
          IStructuralFeature opposite = m_end.OppositeEnd;
          Locator nw = m_handler.Cache.GetCurrentValue(m_newValue, opposite) as Locator;
          return nw != null && m_handler.Cache.GetMemberPersistenceState(nw, m_end) == PersistenceState.Modified;
        }
      }

      public LinkConflict(Locator locator, IAssociationEnd end, Locator newValue, ChangeHandlerImpl handler):base(handler)
      {
        m_locator = locator;
        m_end = end;
        m_newValue = newValue;
      }

      /// <summary>
      /// After the base fields come the end's index, the owner's ObjectId and the new value's
      /// ObjectId. The constructor resolves both locators first, then finds the end by index in the
      /// owner's class.
      /// </summary>
      public override void Serialize(Stream target)
      {
        base.Serialize(target);
        BinaryWriter bw = new BinaryWriter(target);
        BinaryFormatter bf = new BinaryFormatter();
        bw.Write(this.m_end.IndexInAllStructuralFeatures);
        bf.Serialize(target, m_handler.Cache.GetIdByLocator(m_locator));
        bf.Serialize(target, m_handler.Cache.GetIdByLocator(m_newValue));
      }

      public LinkConflict(Stream source, ChangeHandlerImpl handler)
        : base(source, handler)
      {
        BinaryReader br = new BinaryReader(source);
        BinaryFormatter bf = new BinaryFormatter();
        int indX = br.ReadInt32();
        ObjectId id1 = bf.Deserialize(source) as ObjectId;
        ObjectId id2 = bf.Deserialize(source) as ObjectId;
        m_locator = m_handler.Cache.GetEnsuredLocatorById(id1);
        m_newValue = m_handler.Cache.GetEnsuredLocatorById(id2);
        m_end = m_handler.Cache.GetUmlClass(m_locator).AllStructuralFeatures[indX] as IAssociationEnd;
      }

      Locator m_locator;
      IAssociationEnd m_end;
      Locator m_newValue;
    }

    /// <summary>
    /// Marks that everything changed, carrying no data beyond the base fields. Only Ignore
    /// succeeds, and every other action leaves it pending.
    /// </summary>
    sealed class AllChange : Change
    {
      public override ChangeKind Kind
      {
        get
        {
          return ChangeKind.AllChange;
        }
      }
      public override IElement ChangedElement
      {
        get 
        {
          return null;
        }
      }

      public override IClass ChangedElementType
      {
        get
        {
          return null;
        }
      }

      public override void Apply()
      {
        if (!m_applied)
        {
          bool ok = false;
          switch (this.Action)
          {
            case ChangeActionKind.Ignore:
              ok = true;
              break;
            case ChangeActionKind.RemoteChange:
            case ChangeActionKind.KeepLocal:
            case ChangeActionKind.KeepRemote:
              break;
            case ChangeActionKind.Test:
              break;
            case (ChangeActionKind.Remove):
              break;
          }
          if (ok)
          {
            m_handler.Remove(this);
            m_applied = true;
          }
        }
      }

      public override bool IsDirectConflict
      {
        get
        {
          return false;
        }
      }
      public AllChange(ChangeHandlerImpl handler)
        : base(handler)
      {
      }

      public AllChange(Stream source, ChangeHandlerImpl handler)
        : base(source, handler)
      {
      }
    }

    private ICache m_Cache;
    private IObjectRepresentationProvider m_ObjRepProv;
    private IPersistenceMapper m_PersistenceMapper;
    /// <summary>
    /// Pending changes, guarded by the handler lock in the Add methods, GetChanges and Remove.
    /// </summary>
    private List<IChange> m_List;
    /// <summary>
    /// The sync version the pending changes are current to; setting it through the property also
    /// prunes m_IgnoreVersions.
    /// </summary>
    private SyncVersion m_ChangesCurrentTo;
    /// <summary>
    /// Versions to ignore, trimmed whenever ChangesCurrentTo is set.
    /// </summary>
    private List<SyncVersion> m_IgnoreVersions;

  }
}
