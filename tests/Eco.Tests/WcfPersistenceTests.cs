/*
 * Runs the persistent demo space against a persistence server process. The constructor picks a
 * free loopback port and starts PersistenceServer.exe under mono with the port, the tests'
 * assembly path and the space's type name. It then waits for the server's first output line, which
 * must start with "listening". Spaces made by NewSpace are WcfEcoSpace instances aimed at the
 * server's Uri, and Dispose deactivates each of them before killing the server. m_Run tags every
 * saved object, and Find puts it in place of RUN in OCL conditions, so rows that other runs left
 * in the database don't match.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.Wcf.Client;
using Package1;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// The persistent demo space, storing through a PersistenceMapperWCFClient instead.
  /// </summary>
  public class WcfEcoSpace : PersistentEcoSpace
  {
    public WcfEcoSpace(string uri)
    {
      // The mapper is set before the space is activated.
      PersistenceMapper = new PersistenceMapperWCFClient { Uri = uri };
    }
  }

  /// <summary>
  /// Persistence through the stand-in persistence server (stubs/PersistenceServer), which each test
  /// starts under Mono on a free local port, over the database of ECO_FIREBIRD_CONNECTION.
  /// </summary>
  public class WcfPersistenceTests : IDisposable
  {
    readonly Process m_Server;
    readonly string m_Uri;
    readonly List<PersistentEcoSpace> m_Spaces = new List<PersistentEcoSpace>();
    /// <summary>
    /// The first eight hex digits of a new Guid, giving each test instance its own tag.
    /// </summary>
    readonly string m_Run = Guid.NewGuid().ToString("N").Substring(0, 8);

    public WcfPersistenceTests()
    {
      // Port 0 lets the system pick a free port, and stopping the listener frees it for the server
      // to bind.
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      // The tests' own folder, not the shadow copy that the runner loads them from.
      string tests = new Uri(typeof(PersistentEcoSpace).Assembly.CodeBase).LocalPath;
      m_Server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\" {3}",
        Path.Combine(Path.GetDirectoryName(tests), "PersistenceServer.exe"), port, tests, typeof(PersistentEcoSpace).FullName))
        { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
      // Blocks until the server writes its first line, and on failure reports that line, or the
      // server's error output if the stream has ended.
      string line = m_Server.StandardOutput.ReadLine();
      Assert.True(line != null && line.StartsWith("listening"), line ?? m_Server.StandardError.ReadToEnd());
      m_Uri = "http://localhost:" + port + "/PMP";
    }

    public void Dispose()
    {
      foreach (PersistentEcoSpace space in m_Spaces)
      {
        space.AllowDeactivateDirty = true;
        space.Active = false;
      }
      m_Server.Kill();
      m_Server.WaitForExit();
    }

    PersistentEcoSpace NewSpace()
    {
      PersistentEcoSpace space = new WcfEcoSpace(m_Uri);
      space.Active = true;
      m_Spaces.Add(space);
      return space;
    }

    T Find<T>(EcoSpace space, string condition)
    {
      // With the tag "ab12cd34" and T = Person, the condition "p | p.LastName = RUN" becomes
      // Person.allInstances->select(p | p.LastName = 'ab12cd34')->first, evaluated with no root
      // element.
      return (T)space.GetEcoService<IOclService>().Evaluate((IElement)null, typeof(T).Name + ".allInstances->select(" + condition.Replace("RUN", "'" + m_Run + "'") + ")->first").AsObject;
    }

    [Fact]
    public void ObjectsAndLinksSavedThroughTheServerAreFetchedByAnotherSpace()
    {
      PersistentEcoSpace first = NewSpace();
      Person john = new Person(first) { FirstName = "John", LastName = m_Run };
      john.Home = new Building(first) { Address = m_Run };
      new Person(first) { FirstName = "Ann", LastName = m_Run }.Home = john.Home;
      first.UpdateDatabase();
      // A successful save leaves nothing dirty in the writing space.
      Assert.Empty(first.DirtyList.AllDirtyObjects());

      PersistentEcoSpace second = NewSpace();
      // The query goes through persistence, so a fresh space finds both people saved by the other
      // one.
      IObjectList both = second.GetEcoService<IOclPsService>().Execute(null, "Person.allInstances->select(p | p.LastName = '" + m_Run + "')");
      Assert.Equal(2, both.Count);
      Person fetched = Find<Person>(second, "p | p.LastName = RUN and p.FirstName = 'John'");
      Assert.Equal(m_Run, fetched.Home.Address);
      // Both people set this building as their Home, so the fetched building's residents count is
      // 2.
      Assert.Equal(2, fetched.Home.Residents.Count);
    }

    [Fact]
    public void ChangesSavedByAnotherSpaceAreSeenAfterRefreshAndNotBefore()
    {
      PersistentEcoSpace writer = NewSpace();
      Person eve = new Person(writer) { FirstName = "Eve", LastName = m_Run };
      Person ann = new Person(writer) { FirstName = "Ann", LastName = m_Run };
      Building home = new Building(writer) { Address = m_Run };
      Person gone = new Person(writer) { FirstName = "Gone", LastName = m_Run };
      writer.UpdateDatabase();

      PersistentEcoSpace reader = NewSpace();
      Person readEve = Find<Person>(reader, "p | p.LastName = RUN and p.FirstName = 'Eve'");
      Person readGone = Find<Person>(reader, "p | p.LastName = RUN and p.FirstName = 'Gone'");
      Building readHome = Find<Building>(reader, "b | b.Address = RUN");
      // At this point the reader has loaded the building, which has no residents yet.
      Assert.Empty(readHome.Residents);

      eve.FirstName = "Eva";
      ann.Home = home;
      gone.AsIObject().Delete();
      writer.UpdateDatabase();
      // Without a refresh, the reader keeps what it loaded before the writer's second save.
      Assert.Equal("Eve", readEve.FirstName);
      Assert.Empty(readHome.Residents);
      Assert.False(readGone.AsIObject().Deleted);

      readEve.FirstName = "Local";
      reader.Persistence.Refresh(false);
      // Refresh(false) leaves a locally modified object with its local value.
      Assert.Equal("Local", readEve.FirstName); // in conflict: pending
      reader.Persistence.Refresh(true);
      // Refresh(true) replaces the local change with the value the writer saved.
      Assert.Equal("Eva", readEve.FirstName);
      // The link is seen from the end that is not stored in the object.
      Assert.Equal("Ann", Assert.Single(readHome.Residents).FirstName);
      // Refresh also marks the object deleted by the writer as deleted here.
      Assert.True(readGone.AsIObject().Deleted);
    }

    [Fact]
    public void RefreshNeedsAMapperThatSupportsSync()
    {
      PersistentEcoSpace space = new PersistentEcoSpace();
      space.Active = true;
      // Tracked so that Dispose deactivates it too, even though it never talks to the server.
      m_Spaces.Add(space);
      Assert.Throws<NotSupportedException>(() => space.Persistence.Refresh(false));
    }

    [Fact]
    public void ClientReturnedFailsUntilItIsGotAgain()
    {
      PersistenceMapperWCFClient client = new PersistenceMapperWCFClient { Uri = m_Uri };
      ITypeSystemService typeSystem = NewSpace().GetEcoService<ITypeSystemService>();
      IPersistenceMapper mapper = client.GetPersistenceMapper(typeSystem);
      Assert.True(mapper.SupportsSync);
      // After ReturnPersistenceMapper, the mapper throws when used until GetPersistenceMapper
      // hands it out again.
      client.ReturnPersistenceMapper(mapper);
      Assert.Throws<NullReferenceException>(() => mapper.CurrentSyncVersion);
      // Getting a mapper again yields the same instance, usable again, with sync version 0.
      Assert.Same(mapper, client.GetPersistenceMapper(typeSystem));
      Assert.Equal(0, mapper.CurrentSyncVersion.Version);
    }
  }
}
