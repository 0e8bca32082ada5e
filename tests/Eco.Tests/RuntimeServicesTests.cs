/*
 * Exercises the demo EcoSpace's runtime services on a small object graph: John, his home and a
 * second building he also owns. Each test gets a freshly activated space, and Dispose deactivates
 * it without saving. The tests cover named undo blocks and nested transactions, discarding
 * changes, extents and their subscriptions, external ids from three id services, direct cache
 * content writes, serialization round trips and rejected streams, auto-subscription, and the async
 * support service. Several counts rest on this fixture, such as three buildings after one more is
 * created or three dirty objects after a discard.
 */
using System;
using System.IO;
using System.Linq;
using Eco.Framework;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Services.Impl;
using Eco.Subscription;
using Eco.UmlRt;
using EcoSilverlightDemo_ES;
using Package1;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// The runtime services of the demo EcoSpace (undo, discard, extents, external ids, cache content,
  /// serialization, auto-subscription and async support) on data like the demo's CreateDemoData.
  /// </summary>
  public class RuntimeServicesTests : IDisposable
  {
    readonly EcoSilverlightDemoEcoSpace m_EcoSpace = new EcoSilverlightDemoEcoSpace();
    readonly Person m_John;
    readonly Building m_Home, m_Other;

    public RuntimeServicesTests()
    {
      m_EcoSpace.Active = true;
      // John, m_Home and m_Other are new and unsaved, so all three are dirty from the start.
      m_John = new Person(m_EcoSpace) { FirstName = "John", LastName = "Smith", DateOfBirth = new DateTime(1970, 5, 6) };
      m_Home = new Building(m_EcoSpace) { Address = "EasyStreet 1" };
      m_Other = new Building(m_EcoSpace) { Address = "EasyStreet 2" };
      m_John.Home = m_Home;
      m_John.OwnedBuildings.Add(m_Home);
      m_John.OwnedBuildings.Add(m_Other);
    }

    public void Dispose()
    {
      m_EcoSpace.AllowDeactivateDirty = true;
      m_EcoSpace.Active = false;
    }

    /// <summary>Counts what a publisher sends it.</summary>
    class CountingSubscriber : ISubscriber
    {
      public int Count;
      /// <summary>
      /// Accepts every notification and stays alive for good.
      /// </summary>
      public bool Receive(object sender, EventArgs e) { Count++; return true; }
      public bool IsAlive() { return true; }
      public void CancelSubscriptions() { }
    }

    class NameIdEcoSpace : EcoSilverlightDemoEcoSpace
    {
      /// <summary>
      /// Swaps in the external id service that prefixes ids with the class name.
      /// </summary>
      protected override ExternalIdServiceBase CreateExternalIdService(IEcoTypeSystem typeSystem) { return new ExternalIdServiceImpl_Name(typeSystem); }
    }

    class ModelIdEcoSpace : EcoSilverlightDemoEcoSpace
    {
      /// <summary>
      /// Swaps in the external id service that prefixes ids with a model identifier.
      /// </summary>
      protected override ExternalIdServiceBase CreateExternalIdService(IEcoTypeSystem typeSystem) { return new ExternalIdServiceImpl_Id(typeSystem); }
    }

    IUndoService Undo { get { return m_EcoSpace.GetEcoService<IUndoService>(); } }
    IExtentService Extents { get { return m_EcoSpace.GetEcoService<IExtentService>(); } }

    [Fact]
    public void UndoAndRedoAnAttributeChangeByBlockName()
    {
      Undo.StartUndoBlock("rename");
      m_John.FirstName = "Jack";
      // The block name passed to StartUndoBlock is the one used to undo and redo it.
      Assert.True(Undo.CanUndoBlock("rename"));
      Undo.UndoBlock("rename");
      Assert.Equal("John", m_John.FirstName);
      Assert.True(Undo.CanRedoBlock("rename"));
      Undo.RedoBlock("rename");
      Assert.Equal("Jack", m_John.FirstName);
    }

    [Fact]
    public void UndoAndRedoACreatedObject()
    {
      Undo.StartUndoBlock("create");
      Building b = new Building(m_EcoSpace) { Address = "New" };
      // Two buildings exist from the fixture, plus the one just created.
      Assert.Equal(3, Extents.AllInstances(typeof(Building)).Count);
      Undo.UndoLatest();
      // Undoing the creation takes the new building out of the extent and leaves the fixture's two
      // in order.
      Assert.Equal(new[] { m_Home, m_Other }, Extents.AllInstances<Building>().ToArray());
      Undo.RedoLatest();
      Assert.Contains(b, Extents.AllInstances<Building>());
      Assert.Equal("New", b.Address);
    }

    [Fact]
    public void UndoAndRedoALinkChange()
    {
      Undo.StartUndoBlock("move");
      m_John.Home = m_Other;
      Undo.UndoLatest();
      Assert.Same(m_Home, m_John.Home);
      // Undoing the change of single link also restores the opposite Residents end on both
      // buildings.
      Assert.Contains(m_John, m_Home.Residents);
      Assert.Empty(m_Other.Residents);
      Undo.RedoLatest();
      Assert.Same(m_Other, m_John.Home);
      Assert.Empty(m_Home.Residents);
    }

    [Fact]
    public void UndoAndRedoListsFollowTheBlocks()
    {
      // Cleared first so that the counts below include only the two blocks started here.
      Undo.ClearAllUndoBlocks();
      Undo.StartUndoBlock("first");
      m_John.FirstName = "Jack";
      // Starting a block closes the previous one: the FirstName change stays in 'first' and the
      // Address change goes into 'second'.
      Undo.StartUndoBlock("second");
      m_Home.Address = "Elsewhere";
      Assert.Equal(2, Undo.UndoList.Count);
      Assert.Equal("second", Undo.UndoList.TopBlock.Name);
      Assert.Equal(new IObject[] { m_Home.AsIObject() }, Undo.UndoList["second"].GetChangedObjects().Cast<IObject>().ToArray());
      Undo.UndoLatest();
      // UndoLatest moves the top block onto the redo list, leaving 'first' alone on the undo list.
      Assert.Equal(1, Undo.UndoList.Count);
      Assert.Equal("second", Undo.RedoList.TopBlock.Name);
      Assert.True(Undo.RedoList["second"].ContainsChanges);
      Undo.RedoLatest();
      Assert.Equal(0, Undo.RedoList.Count);
      Assert.Equal("second", Undo.UndoList.TopBlock.Name);
    }

    [Fact]
    public void RolledBackTransactionUndoesItsChangesAndACommittedOneKeepsThem()
    {
      Undo.StartTransaction();
      m_John.FirstName = "Jack";
      Undo.StartTransaction();
      m_John.Home = m_Other;
      Assert.Equal(2, Undo.TransactionNesting);
      // Rolls back only the inner transaction, the move of Home; the outer rename survives and is
      // kept by the commit.
      Undo.RollbackTransaction();
      Assert.Same(m_Home, m_John.Home);
      Assert.Equal("Jack", m_John.FirstName);
      Undo.CommitTransaction();
      Assert.False(Undo.IsInTransaction);
      Assert.Equal("Jack", m_John.FirstName);
    }

    [Fact]
    public void DiscardChangesOfANewObjectDropsItFromTheDirtyList()
    {
      IDirtyListService dirty = m_EcoSpace.GetEcoService<IDirtyListService>();
      Person p = new Person(m_EcoSpace) { FirstName = "Ann" };
      Assert.Contains(p.AsIObject(), dirty.AllDirtyObjects().Cast<IObject>());
      m_EcoSpace.GetEcoService<IPersistenceService>().DiscardChanges(new[] { p });
      Assert.DoesNotContain(p.AsIObject(), dirty.AllDirtyObjects().Cast<IObject>());
      // The new person is discarded, and the fixture's three objects remain dirty.
      Assert.Equal(3, dirty.AllDirtyObjects().Count);
      Assert.DoesNotContain(p, Extents.AllInstances<Person>());
    }

    [Fact]
    public void ExtentsByTypeNameAndClassFollowCreationAndDeletion()
    {
      IClass person = (IClass)m_EcoSpace.TypeSystem.GetClassifierByName("Person");
      Person p = new Person(m_EcoSpace);
      // Extents list the instances in order of creation; the queries by type, by name and by class
      // must agree on the count.
      Assert.Equal(new[] { m_John, p }, Extents.AllInstances(typeof(Person)).Cast<IObject>().Select(o => o.AsObject).ToArray());
      Assert.Equal(2, Extents.AllInstances("Person").Count);
      Assert.Equal(2, Extents.AllLoadedInstances(person).Count);
      Assert.Equal(2, Extents.AllLoadedInstances<Person>().Count);
      p.AsIObject().Delete();
      Assert.Equal(new[] { m_John }, Extents.AllInstances<Person>().ToArray());
      Assert.Equal(1, Extents.AllInstances(person).Count);
      Assert.Equal(1, Extents.AllLoadedInstances("Person").Count);
      Assert.Equal(1, Extents.AllLoadedInstances(typeof(Person)).Count);
    }

    [Fact]
    public void ExtentSubscribersHearOfAddedAndRemovedObjects()
    {
      CountingSubscriber added = new CountingSubscriber(), removed = new CountingSubscriber(), buildings = new CountingSubscriber();
      Extents.SubscribeToObjectAdded(added, typeof(Person));
      Extents.SubscribeToObjectRemoved(removed, "Person");
      Extents.SubscribeToObjectAdded(buildings, (IClass)m_EcoSpace.TypeSystem.GetClassifierByName("Building"));
      Person p = new Person(m_EcoSpace);
      // Only Person creation is heard, by the added subscriber; the Building subscriber hears
      // nothing.
      Assert.Equal(new[] { 1, 0, 0 }, new[] { added.Count, removed.Count, buildings.Count });
      p.AsIObject().Delete();
      Assert.Equal(new[] { 1, 1, 0 }, new[] { added.Count, removed.Count, buildings.Count });
    }

    [Fact]
    public void ExternalIdsOfNewAndGuidIdentifiedObjectsGoBothWays()
    {
      IExternalIdService ids = m_EcoSpace.GetEcoService<IExternalIdService>();
      string newId = ids.IdForObject(m_John.AsIObject());
      // A new, unsaved object gets an id containing '!*'.
      Assert.Contains("!*", newId);
      Assert.Same(m_John, ids.ObjectForId(newId).AsObject);
      // After a GUID is allocated, the id carries that GUID after the '!' and no '*'.
      m_EcoSpace.PreAllocateGuidID(m_Home);
      string guidId = ids.IdForObject(m_Home.AsIObject());
      Assert.DoesNotContain("*", guidId);
      Assert.True(Guid.TryParse(guidId.Substring(guidId.IndexOf('!') + 1), out Guid _));
      Assert.Same(m_Home, ids.ObjectForId(guidId).AsObject);
      // null maps to NullId and back to null, while an id naming an unknown class is rejected with
      // ArgumentException.
      Assert.Equal(ExternalIdServiceBase.NullId, ids.IdForObject(null));
      Assert.Null(ids.ObjectForId(ExternalIdServiceBase.NullId));
      Assert.Throws<ArgumentException>(() => ids.ObjectForId("999!*0"));
    }

    [Fact]
    public void ExternalIdsByClassNameAndByModelIdGoBothWays()
    {
      // Repeats the same checks with the two space subclasses, each of which replaces the external
      // id service.
      foreach (EcoSilverlightDemoEcoSpace es in new EcoSilverlightDemoEcoSpace[] { new NameIdEcoSpace(), new ModelIdEcoSpace() })
      {
        es.Active = true;
        try
        {
          Person p = new Person(es);
          IExternalIdService ids = es.GetEcoService<IExternalIdService>();
          string id = ids.IdForObject(p.AsIObject());
          // The name-based service puts the class name before the '!', and the other service puts
          // a fixed model identifier there.
          Assert.StartsWith(es is NameIdEcoSpace ? "Person!" : "a95c9fb1-723e-4337-8d9d-bee9262c9882!", id);
          Assert.Same(p, ids.ObjectForId(id).AsObject);
          Assert.Throws<ArgumentException>(() => ids.ObjectForId("NoSuchClass!*0"));
        }
        finally
        {
          es.AllowDeactivateDirty = true;
          es.Active = false;
        }
      }
    }

    [Fact]
    public void CacheContentSetsAttributesAndLinksReadThroughTheObjects()
    {
      ICacheContentService content = m_EcoSpace.GetEcoService<ICacheContentService>();
      // Objects are asked for by key, and the same key returns the same instance later.
      Person p = content.GetObject<Person>(1);
      Building home = content.GetObject<Building>(2), owned = content.GetObject<Building>(3);
      content.SetAttribute(p.AsIObject(), "FirstName", "Fetched");
      content.SetAttribute(home.AsIObject(), "Address", "Fetched Street");
      content.SetSinglelink(p.AsIObject(), "Home", home.AsIObject(), 0);
      // Sets the whole list at once. Owner, the opposite end, is updated on the buildings, as the
      // check below shows.
      content.SetMultilink(p.AsIObject(), "OwnedBuildings", new IObject[] { home.AsIObject(), owned.AsIObject() });
      Assert.Equal("Fetched", p.FirstName);
      Assert.Equal("Fetched Street", p.Home.Address);
      Assert.Equal(new[] { home, owned }, p.OwnedBuildings.ToArray());
      Assert.Same(p, owned.Owner);
      Assert.Equal(1, content.GetKey(p.AsIObject()));
      Assert.Same(p, content.GetObject<Person>(1));
    }

    [Fact]
    public void SerializedEcoSpaceIsReadBackIntoANewOne()
    {
      MemoryStream stream = new MemoryStream();
      m_EcoSpace.Serialize(stream, new EcoSpaceSerializationConfig());
      stream.Position = 0;
      EcoSilverlightDemoEcoSpace copy = new EcoSilverlightDemoEcoSpace();
      // The copy is never activated here, yet it is deactivated in finally.
      copy.Deserialize(stream);
      try
      {
        Person john = copy.GetEcoService<IExtentService>().AllInstances<Person>().Single();
        Assert.Equal(new object[] { "John", "Smith", new DateTime(1970, 5, 6) }, new object[] { john.FirstName, john.LastName, john.DateOfBirth });
        Assert.Equal("EasyStreet 1", john.Home.Address);
        Assert.Equal(new[] { "EasyStreet 1", "EasyStreet 2" }, john.OwnedBuildings.Select(b => b.Address).ToArray());
        // The objects were never saved, and they stay dirty in the copy.
        Assert.True(copy.GetEcoService<IDirtyListService>().HasDirtyObjects());
      }
      finally
      {
        copy.AllowDeactivateDirty = true;
        copy.Active = false;
      }
    }

    [Fact]
    public void DeserializeRefusesAnEmptyStreamOrAnotherModel()
    {
      EcoSilverlightDemoEcoSpace copy = new EcoSilverlightDemoEcoSpace();
      // A stream with no content is refused with a message of its own.
      ArgumentException empty = Assert.Throws<ArgumentException>(() => copy.Deserialize(new MemoryStream()));
      Assert.Equal(HandlesStringRes.DeserializationStreamEmpty, empty.Message);
      MemoryStream stream = new MemoryStream();
      m_EcoSpace.Serialize(stream, new EcoSpaceSerializationConfig());
      byte[] bytes = stream.ToArray();
      MemoryStream other = new MemoryStream();
      BinaryWriter writer = new BinaryWriter(other);
      BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
      // Copies the leading string and int unchanged, then writes the checksum plus one, so only
      // the model check can fail.
      writer.Write(reader.ReadString());
      writer.Write(reader.ReadInt32());
      int checkSum = reader.ReadInt32();
      writer.Write(checkSum + 1);
      other.Position = 0;
      InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => copy.Deserialize(other));
      // The message gives the checksum read from the stream first and the copy's own checksum
      // second; after the failure the copy is still inactive.
      Assert.Equal(HandlesStringRes.DeserializationError(HandlesStringRes.DeserializationIncompatibleModels(checkSum + 1, checkSum)), e.Message);
      Assert.False(copy.Active);
    }

    [Fact]
    public void AutoSubscriptionSubscribesToWhatIsReadInsideItsContext()
    {
      IAutoSubscriptionService auto = m_EcoSpace.GetEcoService<IAutoSubscriptionService>();
      CountingSubscriber s = new CountingSubscriber();
      using (auto.StartSubscribe(s))
      {
        Assert.Same(s, auto.ActiveSubscriber);
        // Reading inside the block is what subscribes s to John's FirstName.
        string name = m_John.FirstName;
      }
      Assert.Null(auto.ActiveSubscriber);
      // Address was not read inside the block, so changing it notifies nothing.
      m_Home.Address = "Not read";
      Assert.Equal(0, s.Count);
      m_John.FirstName = "Jack";
      Assert.True(s.Count > 0);
    }

    [Fact]
    public void AsyncSupportRunsTasksAtOnceWhenAsyncHandlingIsOff()
    {
      IAsyncSupportService async = m_EcoSpace.GetEcoService<IAsyncSupportService>();
      // With async handling not turned on, both calls run their task at once, so the count is
      // already 2 right after them.
      Assert.True(async.CurrentContextIsAsync);
      int ran = 0;
      async.PerformTaskAsync(() => ran++);
      async.PerformTaskNowIfInAsyncThread(() => ran++);
      Assert.Equal(2, ran);
    }

    [Fact]
    public void AsyncSupportRunsTasksAgainAfterTheSpaceIsReactivated()
    {
      AsyncSupportServiceImpl async = (AsyncSupportServiceImpl)m_EcoSpace.GetEcoService<IAsyncSupportService>();
      // From here tasks run on the service's own thread, so the test waits up to five seconds for
      // each one.
      async.TurnOnAsyncHandling();
      System.Threading.ManualResetEvent ran = new System.Threading.ManualResetEvent(false);
      async.PerformTaskAsync(() => ran.Set());
      Assert.True(ran.WaitOne(5000));
      m_EcoSpace.AllowDeactivateDirty = true;
      m_EcoSpace.Active = false;
      // Deactivating ends the worker thread, and Join waits for that before the space is activated
      // again and must run tasks once more.
      async.ThreadForAsyncOperations.Join();
      m_EcoSpace.Active = true;
      ran.Reset();
      async.PerformTaskAsync(() => ran.Set());
      Assert.True(ran.WaitOne(5000));
    }
  }
}
