/*
 * Tests query the demo space in memory and two persistent spaces through the database. Every space
 * made in a test goes into a list, so Dispose deactivates all of them and allows dirty objects.
 * Persistent persons get a random last name for each test instance, so queries against a shared
 * database see only this run's rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Handles;
using Eco.Linq;
using Eco.ObjectRepresentation;
using Eco.Services;
using EcoSilverlightDemo_ES;
using Package1;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// LINQ over objects: MemQuery on the demo EcoSpace, PSQuery over objects saved through the
  /// Firebird mapper and read by another space, and the object extensions of ecoLinq_SL.
  /// </summary>
  public class LinqTests : IDisposable
  {
    readonly List<DefaultEcoSpace> m_Spaces = new List<DefaultEcoSpace>();
    readonly EcoSilverlightDemoEcoSpace m_EcoSpace = new EcoSilverlightDemoEcoSpace();
    /// <summary>
    /// The first 8 hex digits of a new Guid, used as the last name that marks the persons saved by
    /// this run.
    /// </summary>
    readonly string m_Run = Guid.NewGuid().ToString("N").Substring(0, 8);

    public LinqTests()
    {
      m_EcoSpace.Active = true;
      // Three persons: two Smiths, and only John with a home and a building; the counts below rely
      // on this.
      Person john = new Person(m_EcoSpace) { FirstName = "John", LastName = "Smith" };
      john.OwnedBuildings.Add(new Building(m_EcoSpace) { Address = "EasyStreet 1" });
      john.Home = john.OwnedBuildings[0];
      new Person(m_EcoSpace) { FirstName = "Bob", LastName = "Smith" };
      new Person(m_EcoSpace) { FirstName = "Ann", LastName = "Lee" };
      m_Spaces.Add(m_EcoSpace);
    }

    public void Dispose()
    {
      foreach (DefaultEcoSpace space in m_Spaces)
      {
        space.AllowDeactivateDirty = true;
        space.Active = false;
      }
    }

    [Fact]
    public void MemQueryFiltersOrdersProjectsCountsAndTakesFirst()
    {
      string smith = "Smith";
      IQueryable<string> names = from p in m_EcoSpace.MemQuery<Person>() where p.LastName == smith orderby p.FirstName select p.FirstName;
      // The two Smiths ordered by first name are Bob, then John.
      Assert.Equal(new[] { "Bob", "John" }, names.ToArray());
      Assert.Equal(new[] { "John", "Bob", "Ann" }, m_EcoSpace.MemQuery<Person>().OrderByDescending(p => p.FirstName).Select(p => p.FirstName).ToArray());
      // Bob and Ann have no home, giving 2.
      Assert.Equal(2, m_EcoSpace.MemQuery<Person>().Count(p => p.Home == null));
      Assert.Equal("John", m_EcoSpace.MemQuery<Person>().First(p => p.OwnedBuildings.Count > 0 && p.Home.Address == "EasyStreet 1").FirstName);
      Assert.True(m_EcoSpace.MemQuery<Person>().Any(p => p.OwnedBuildings.Any(b => b.Address.SqlLikeCaseInsensitive("easy%"))));
      // SqlLike is case-sensitive: easy% misses EasyStreet 1, while the case-insensitive form
      // matches it.
      Assert.False(m_EcoSpace.MemQuery<Person>().Any(p => p.OwnedBuildings.Any(b => b.Address.SqlLike("easy%"))));
      Assert.Null(m_EcoSpace.MemQuery<Person>().FirstOrDefault(p => p.LastName == "Nobody"));
      // First on an empty result throws, while FirstOrDefault gives null.
      Assert.Throws<InvalidOperationException>(() => m_EcoSpace.MemQuery<Person>().First(p => p.LastName == "Nobody"));
      // Skip and Take cut the answer in memory; Count then counts what is left.
      Assert.Equal(new[] { "Bob" }, m_EcoSpace.MemQuery<Person>().OrderBy(p => p.FirstName).Select(p => p.FirstName).Skip(1).Take(1).ToArray());
      // Skipping 2 of 3 persons leaves 1, and Take 5 keeps it.
      Assert.Equal(1, m_EcoSpace.MemQuery<Person>().Skip(2).Take(5).Count());
    }

    [Fact]
    public void WhatHasNoOclFormThrowsProviderException()
    {
      // Each of these forms has no OCL translation: string Contains, Length, a Where after Take,
      // and an anonymous projection.
      Assert.Throws<ProviderException>(() => m_EcoSpace.MemQuery<Person>().Where(p => p.FirstName.Contains("o")).ToList());
      Assert.Throws<ProviderException>(() => m_EcoSpace.MemQuery<Person>().Count(p => p.FirstName.Length > 3));
      Assert.Throws<ProviderException>(() => m_EcoSpace.MemQuery<Person>().Take(1).Where(p => p.FirstName == "Ann").ToList());
      Assert.Throws<ProviderException>(() => m_EcoSpace.MemQuery<Person>().Select(p => new { p.FirstName }).ToList());
    }

    [Fact]
    public void ObjectExtensionsTellNullValueAndSequence()
    {
      Person ann = m_EcoSpace.MemQuery<Person>().First(p => p.FirstName == "Ann");
      Assert.False(ann.IsNull());
      Assert.Same(ann, ann.GetValue<Person>());
      // Asking for the wrong type gives null rather than throwing.
      Assert.Null(ann.GetValue<string>());
      Assert.Null(((IEcoObject)null).GetValue<Person>());
      Assert.Same(ann, ann.ToEnumerable().Single());
      Assert.Empty(((IEcoObject)null).ToEnumerable());
      // GetValue and ToEnumerable accept null, but IsNull throws on it.
      Assert.Throws<ArgumentNullException>(() => ((IEcoObject)null).IsNull());
    }

    [Fact]
    public void PSQueryReadsSavedObjectsIntoTheQueryingSpace()
    {
      PersistentEcoSpace first = NewPersistentSpace();
      Person cid = new Person(first) { FirstName = "Cid", LastName = m_Run };
      cid.OwnedBuildings.Add(new Building(first) { Address = "Road 1" });
      cid.OwnedBuildings.Add(new Building(first) { Address = "Road 2" });
      new Person(first) { FirstName = "Bob", LastName = m_Run };
      new Person(first) { FirstName = "Ann", LastName = m_Run };
      first.UpdateDatabase();

      PersistentEcoSpace second = NewPersistentSpace();
      string run = m_Run;
      IQueryable<Person> ours = second.PSQuery<Person>().Where(p => p.LastName == run).OrderBy(p => p.FirstName);
      // Ordered by first name the persons are Ann, Bob, Cid, so skipping 1 and taking 1 gives Bob.
      Person[] page = ours.Skip(1).Take(1).ToArray();
      Assert.Equal("Bob", page.Single().FirstName);
      // The fetched object belongs to the second space and shares its OCL service.
      Assert.Same(second.GetEcoService<IOclService>(), page[0].ServiceProvider().GetEcoService<IOclService>());
      Assert.Equal(3, ours.Count());
      Person fetched = ours.First(p => p.FirstName.SqlLike("C%"));
      // Cid is read again into the second space as a separate object.
      Assert.NotSame(cid, fetched);
      cid.FirstName = "Cy";
      first.UpdateDatabase();
      // The change saved by the first space is not seen until the second space unloads the object,
      // which makes it read again.
      Assert.Equal("Cid", fetched.FirstName);
      second.GetEcoService<IPersistenceService>().Unload(fetched);
      Assert.Equal("Cy", fetched.FirstName);
      // PSQuery over a link collection filters Cid's buildings in the database; only Road 2 ends
      // in 2.
      Assert.Equal(new[] { "Road 2" }, second.PSQuery(fetched.OwnedBuildings).Where(b => b.Address.SqlLike("%2")).AsEnumerable().Select(b => b.Address));
    }

    /// <summary>
    /// Each space is registered for Dispose before it is returned.
    /// </summary>
    PersistentEcoSpace NewPersistentSpace()
    {
      PersistentEcoSpace space = new PersistentEcoSpace();
      space.Active = true;
      m_Spaces.Add(space);
      return space;
    }
  }
}
