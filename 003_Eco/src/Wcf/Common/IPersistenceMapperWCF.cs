using System;
using System.ServiceModel;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Persistence;

namespace Eco.Wcf.Common
{
  /// <summary>
  /// The service contract of a persistence server: the calls of IPersistenceMapper, with the
  /// properties as operations. The subtypes that may stand where a base type is declared come
  /// from KnownTypesHelper.
  /// </summary>
  [ServiceContract]
  [ServiceKnownType("GetKnownTypes", typeof(KnownTypesHelper))]
  public interface IPersistenceMapperWCF
  {
    [OperationContract]
    void Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy);

    [OperationContract]
    void FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset);

    [OperationContract]
    void Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result);

    [OperationContract]
    bool SupportsSync();

    [OperationContract]
    SyncVersion CurrentSyncVersion();

    [OperationContract]
    void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion);

    [OperationContract]
    void TimeForVersion(int version, out DateTime clockTime);

    [OperationContract]
    void VersionForTime(DateTime clockTime, out int version);
  }
}
