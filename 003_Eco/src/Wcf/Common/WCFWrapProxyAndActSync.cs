/*
 * Each method passes its arguments unchanged to the same method of the server contract held in
 * m_Proxy, then hands back that call's return value and out parameters as they came.
 */
using System;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Persistence;

namespace Eco.Wcf.Common
{
  /// <summary>
  /// Holds the channel to a persistence server and makes each call on it, waiting for the answer,
  /// so the client mapper can hand the results on as IPersistenceMapper does.
  /// </summary>
  public class WCFWrapProxyAndActSync
  {
    /// <summary>
    /// The wrapper's only state, set once by the constructor, so every call on one wrapper goes
    /// through the same channel.
    /// </summary>
    private readonly IPersistenceMapperWCF m_Proxy;

    public WCFWrapProxyAndActSync(IPersistenceMapperWCF proxy)
    {
      m_Proxy = proxy;
    }

    public void Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy)
    {
      m_Proxy.Fetch(idList, out datablock, memberIdList, fetchStrategy);
    }

    public void FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset)
    {
      m_Proxy.FetchIDListWithCondition(condition, out result, maxResults, offset);
    }

    /// <summary>
    /// All four out values (translationList, version, syncVersion and result) are filled by the one
    /// server call.
    /// </summary>
    public void Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
    {
      m_Proxy.Update(datablock, precondition, out translationList, out version, out syncVersion, out result);
    }

    public bool SupportsSync()
    {
      return m_Proxy.SupportsSync();
    }

    public SyncVersion CurrentSyncVersion()
    {
      return m_Proxy.CurrentSyncVersion();
    }

    /// <summary>
    /// The server fills both changes and lastSyncVersion in the same call.
    /// </summary>
    public void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
    {
      m_Proxy.GetChangesSince(syncVersion, excludeList, out changes, out lastSyncVersion);
    }

    public void TimeForVersion(int version, out DateTime clockTime)
    {
      m_Proxy.TimeForVersion(version, out clockTime);
    }

    /// <summary>
    /// The out version is whatever the server answers for clockTime.
    /// </summary>
    public void VersionForTime(DateTime clockTime, out int version)
    {
      m_Proxy.VersionForTime(clockTime, out version);
    }
  }
}
