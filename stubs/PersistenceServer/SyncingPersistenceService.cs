// A stand-in for the persistence server that is not in the project: the service it hosts. Each call
// goes to the Firebird mapper, one call at a time; each update that is written is also kept in a record
// of changes (the objects written, created and deleted, their members, and the opposite ends of the
// links that they change), which the sync calls read.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Persistence;
using Eco.UmlRt;
using Eco.Wcf.Common;

namespace PersistenceServer
{
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
  public class SyncingPersistenceService : IPersistenceMapperWCF
  {
    private readonly IPersistenceMapper m_Mapper;
    private readonly IEcoTypeSystem m_TypeSystem;
    /// <summary>Identifies this record: versions of another record (another run) are not comparable.</summary>
    private readonly Guid m_Guid = Guid.NewGuid();
    /// <summary>The changes of version n are at index n - 1.</summary>
    private readonly List<DBChangeCollection> m_Record = new List<DBChangeCollection>();

    public SyncingPersistenceService(IPersistenceMapper mapper, IEcoTypeSystem typeSystem)
    {
      m_Mapper = mapper;
      m_TypeSystem = typeSystem;
    }

    public void Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy)
    {
      m_Mapper.Fetch(idList, out datablock, memberIdList, fetchStrategy);
    }

    public void FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset)
    {
      m_Mapper.FetchIDListWithCondition(condition, out result, maxResults, offset);
    }

    public void Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
    {
      // The stored objects' links before the update, so that the targets they leave are recorded too.
      ObjectIdList stored = new ObjectIdList();
      foreach (ObjectContents oc in datablock)
        if (oc.ExistenceState != ExistenceState.Extended)
          stored.Add(oc.ObjectId);
      Datablock before = new Datablock();
      if (stored.Count > 0)
        m_Mapper.Fetch(stored, out before, new int[0], FetchStrategy.Full);
      m_Mapper.Update(datablock, precondition, out translationList, out version, out syncVersion, out result);
      if (result != null && result.Failed)
        return;

      DBChangeCollection changes = new DBChangeCollection();
      foreach (ObjectContents oc in datablock)
      {
        ObjectId id = translationList.TranslateToNewId(oc.ObjectId);
        ObjectContents old = before.GetObjectContents(oc.ObjectId);
        IStructuralFeatureCollection features = m_TypeSystem.AllClasses[id.ClassId].AllStructuralFeatures;
        for (int i = 0; i < features.Count; i++)
        {
          IAssociationEnd end = features[i] as IAssociationEnd;
          bool written = oc.IsMemberAssigned(i) && oc.ExistenceState != ExistenceState.Deleted;
          if (written)
            changes[id].MemberChanged(i);
          if (end == null || end.OppositeEnd == null || !(written || oc.ExistenceState == ExistenceState.Deleted))
            continue;
          if (written)
            LinkChanged(changes, oc.GetMember(i) as SingleAssociationEnd, end.OppositeEnd, translationList);
          if (old != null && old.IsMemberAssigned(i))
            LinkChanged(changes, old.GetMember(i) as SingleAssociationEnd, end.OppositeEnd, translationList);
        }
        if (oc.ExistenceState == ExistenceState.Deleted)
          changes[id].ObjectDeleted();
        else if (oc.ExistenceState == ExistenceState.Extended)
          changes[id].ObjectCreated();
      }
      m_Record.Add(changes);
      syncVersion = CurrentSyncVersion();
    }

    private static void LinkChanged(DBChangeCollection changes, SingleAssociationEnd link, IAssociationEnd targetEnd, IdTranslationList translationList)
    {
      if (link != null && link.Id != null)
        changes[translationList.TranslateToNewId(link.Id)].MemberChanged(targetEnd.IndexInAllStructuralFeatures);
    }

    public bool SupportsSync()
    {
      return true;
    }

    public SyncVersion CurrentSyncVersion()
    {
      return new SyncVersion(m_Record.Count, m_Guid);
    }

    /// <summary>
    /// The changes of the versions after syncVersion that are not in excludeList, merged per object;
    /// a version of another record gives All, as what changed since it is not known.
    /// </summary>
    public void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
    {
      changes = new DBChangeCollection();
      lastSyncVersion = CurrentSyncVersion();
      if (syncVersion.Guid != m_Guid)
      {
        changes.All = true;
        return;
      }
      for (int v = syncVersion.Version + 1; v <= m_Record.Count; v++)
      {
        if (Array.IndexOf(excludeList, new SyncVersion(v, m_Guid)) >= 0)
          continue;
        foreach (DBChange change in m_Record[v - 1])
        {
          DBChange merged = changes[change.ObjectId];
          if (change.Kind == DBChange.ChangeKind.ObjectDeleted)
          {
            merged.ObjectDeleted();
            continue;
          }
          foreach (int member in change.MemberIds ?? new int[0])
            merged.MemberChanged(member);
          if (change.Kind == DBChange.ChangeKind.ObjectCreated)
            merged.ObjectCreated();
        }
      }
    }

    public void TimeForVersion(int version, out DateTime clockTime)
    {
      m_Mapper.TimeForVersion(version, out clockTime);
    }

    public void VersionForTime(DateTime clockTime, out int version)
    {
      m_Mapper.VersionForTime(clockTime, out version);
    }
  }
}
