/*
 * Implements IPersistenceMapper on the client side by forwarding persistence calls over a WCF
 * channel to a remote persistence mapper service. GetPersistenceMapper records the type system and
 * opens the channel on first use through Connect. ReturnPersistenceMapper closes the channel
 * factory, so the next request reconnects. The forwarding members dereference the proxy field, so
 * they depend on Connect having run first. Connection details come either from a named endpoint in
 * the application configuration or from the Uri and MaxReceivedMessageSize properties.
 */
using System;
using Eco.Persistence;
using Eco.Interfaces;
using Eco.DataRepresentation;
using Eco.Framework;
using System.ServiceModel;
using System.ComponentModel;
using System.Drawing;
using Eco.Globalization;
using Eco.UmlRt;
using Eco.Wcf.Common;

namespace Eco.Wcf.Client
{
  [ToolboxItem(true)]
  [ToolboxBitmap(typeof(PersistenceMapperWCFClient))]
  [LocalizableCategory(typeof(PersistenceMapperWCFClient), "ComponentCategoryPersistence")]
  public class PersistenceMapperWCFClient : Eco.Persistence.PersistenceMapper, IPersistenceMapper
  {
    private IEcoTypeSystem typeSystem;
    /// <summary>
    /// This is null until Connect runs and again after ReturnPersistenceMapper. The forwarding
    /// interface members call through it without a null check.
    /// </summary>
    private WCFWrapProxyAndActSync proxy;
    private ChannelFactory<IPersistenceMapperWCF> channelFactory;
    public string Uri
    {
      get; set;
    }

    public int MaxReceivedMessageSize
    {
      get; set;
    }

    public string EndpointConfigurationName
    {
      get; set;
    }

    /// <summary>
    /// These defaults apply only to the BasicHttpBinding path in Connect. int.MaxValue lifts the
    /// binding's default limit on reply size, so large datablocks can come back.
    /// </summary>
    public PersistenceMapperWCFClient()
    {
      Uri = "http://localhost:8000/PMP";
      MaxReceivedMessageSize = int.MaxValue;
    }

    public override IPersistenceMapper GetPersistenceMapper(Eco.Services.ITypeSystemService typeSystemService)
    {
      this.typeSystem = typeSystemService.TypeSystem;
      // Reuses an open proxy, so only the first call after construction or after
      // ReturnPersistenceMapper connects.
      if(this.proxy == null)
        Connect();
      return this;
    }

    public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
    {
      // Drops the proxy so the next GetPersistenceMapper opens a new channel. The old channel
      // factory, and with it its channel, is closed here.
      proxy = null;
      if(channelFactory != null)
      {
        // Close throws on a faulted factory, so Abort then tears it down without waiting.
        try { channelFactory.Close(); }
        catch { channelFactory.Abort(); }
        channelFactory = null;
      }
    }

    public void Connect()
    {
      ChannelFactory<IPersistenceMapperWCF> cF;
      // A configured endpoint name takes precedence, and in that case Uri and
      // MaxReceivedMessageSize are ignored.
      if(!String.IsNullOrEmpty(this.EndpointConfigurationName))
        cF = new ChannelFactory<IPersistenceMapperWCF>(this.EndpointConfigurationName);
      else
      {
        BasicHttpBinding b = new BasicHttpBinding();
        b.MaxReceivedMessageSize = MaxReceivedMessageSize;
        var ep = new EndpointAddress(new Uri(Uri));
        cF = new ChannelFactory<IPersistenceMapperWCF>(b, ep);
      }
      // The serializer behaviour must be set on the contract before CreateChannel, because a
      // channel factory's description is fixed once it opens.
      EcoWCFPMapperSerializerOperationBehaviour.SetDataContractSerializerBehavior(cF.Endpoint.Contract);
      channelFactory = cF;
      proxy = new WCFWrapProxyAndActSync(cF.CreateChannel());
    }

    #region IPersistenceMapper Members

    SyncVersion IPersistenceMapper.CurrentSyncVersion
    {
      get { return proxy.CurrentSyncVersion(); }
    }

    void IPersistenceMapper.Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy)
    {
      proxy.Fetch(idList, out datablock, memberIdList, fetchStrategy);
    }

    void IPersistenceMapper.FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset)
    {
      proxy.FetchIDListWithCondition(condition, out result, maxResults, offset);
    }

    void IPersistenceMapper.GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
    {
      proxy.GetChangesSince(syncVersion, excludeList, out changes, out lastSyncVersion);
    }

    bool IPersistenceMapper.SupportsSync
    {
      get { return proxy.SupportsSync(); }
    }

    void IPersistenceMapper.TimeForVersion(int version, out DateTime clockTime)
    {
      proxy.TimeForVersion(version, out clockTime);
    }

    void IPersistenceMapper.Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
    {
      proxy.Update(datablock, precondition, out translationList, out version, out syncVersion, out result);
    }

    void IPersistenceMapper.VersionForTime(DateTime clockTime, out int version)
    {
      proxy.VersionForTime(clockTime, out version);
    }

    void IPersistenceMapper.FetchDatablockWithCondition(AbstractCondition condition, out Datablock result, int maxResults, int offset)
    {
      throw new NotImplementedException();
    }
    #endregion
  }
}
