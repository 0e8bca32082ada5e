/*
 * Saves objects through the Firebird-backed PersistentEcoSpace and reads them back in further
 * spaces, so each check sees what was stored rather than what is cached. NewSpace creates,
 * activates and records every space, and Dispose deactivates them all even when they still hold
 * changes. Find selects a person by first name among those whose LastName is this run's m_Run tag,
 * which keeps rows from other runs out of the results. The tests cover the singleton of
 * AppSettings, the round trip of attributes and links, paged queries, reading by a model whose
 * class ids differ, optimistic locking and a missing connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Package1;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// Saving and fetching through the Firebird mapper: each step runs in a new space, so what it
  /// sees comes from the database. Names are made unique per run, as the database outlives a test.
  /// </summary>
  public class PersistenceTests : IDisposable
  {
    /// <summary>
    /// Every space made through NewSpace, kept so that Dispose can shut all of them down.
    /// </summary>
    readonly List<PersistentEcoSpace> m_Spaces = new List<PersistentEcoSpace>();
    /// <summary>
    /// The first 8 of the 32 hex digits of a new GUID; it is written into LastName, Title or
    /// Address to tell this run's rows apart.
    /// </summary>
    readonly string m_Run = Guid.NewGuid().ToString("N").Substring(0, 8);

    public void Dispose()
    {
      foreach (PersistentEcoSpace space in m_Spaces)
      {
        // Some tests end with unsaved changes, and deactivating requires permission to drop them.
        space.AllowDeactivateDirty = true;
        space.Active = false;
      }
    }

    PersistentEcoSpace NewSpace(bool optimisticLocking = false)
    {
      PersistentEcoSpace space = new PersistentEcoSpace();
      space.OptimisticLocking = optimisticLocking;
      space.Active = true;
      m_Spaces.Add(space);
      return space;
    }

    static IElement Evaluate(EcoSpace space, string expression)
    {
      return space.GetEcoService<IOclService>().Evaluate((IElement)null, expression);
    }

    Person Find(EcoSpace space, string firstName)
    {
      // firstName and m_Run are pasted between quotes in the OCL text. When nothing matches, the
      // result is null, as the check that John is gone after the rename relies on.
      return (Person)Evaluate(space, "Person.allInstances->select(p | p.LastName = '" + m_Run + "' and p.FirstName = '" + firstName + "')->first")?.AsObject;
    }

    [Fact]
    public void OclSingletonCreatesSavesAndFindsTheOneObject()
    {
      PersistentEcoSpace first = NewSpace();
      IActionLanguageService actions = first.GetEcoService<IActionLanguageService>();
      // A singleton left by an earlier run is deleted, so this one starts with none.
      foreach (IObject old in Evaluate(first, "AppSettings.allInstances").GetAsCollection().Cast<IObject>().ToList())
        old.Delete();
      first.UpdateDatabase();

      // oclSingleton creates the object when none exists, and the next check shows the new object
      // is not left in the dirty list.
      AppSettings created = (AppSettings)actions.Evaluate((IElement)null, "AppSettings.oclSingleton").AsObject;
      Assert.NotNull(created);
      Assert.Empty(first.DirtyList.AllDirtyObjects());
      actions.Execute((IElement)null, "AppSettings.oclSingleton.Title := '" + m_Run + "'");
      // Asking again must return the same instance, not a second object.
      Assert.Same(created, actions.Evaluate((IElement)null, "AppSettings.oclSingleton").AsObject);
      first.UpdateDatabase();

      PersistentEcoSpace second = NewSpace();
      // A fresh space finds the stored singleton, with the Title saved above, through
      // oclSingleton.
      AppSettings found = (AppSettings)second.GetEcoService<IActionLanguageService>().Evaluate((IElement)null, "AppSettings.oclSingleton").AsObject;
      Assert.Equal(m_Run, found.Title);
      Assert.Equal(1, Evaluate(second, "AppSettings.allInstances->size").AsObject);
      found.AsIObject().Delete();
      second.UpdateDatabase();

      Assert.Equal(0, Evaluate(NewSpace(), "AppSettings.allInstances->size").AsObject);
    }

    [Fact]
    public void SavedObjectsAttributesAndLinksAreFetchedByAnotherSpace()
    {
      PersistentEcoSpace first = NewSpace();
      Person john = new Person(first) { FirstName = "John", LastName = m_Run };
      john.Home = new Building(first) { Address = "EasyStreet 1" };
      john.OwnedBuildings.Add(john.Home);
      john.OwnedBuildings.Add(new Building(first) { Address = "EasyStreet 2" });
      new Person(first) { FirstName = "Ann", LastName = m_Run }.Home = john.Home;
      first.UpdateDatabase();
      Assert.Empty(first.DirtyList.AllDirtyObjects());

      PersistentEcoSpace second = NewSpace();
      IOclPsService ps = second.GetEcoService<IOclPsService>();
      string both = "Person.allInstances->select(p | p.LastName = '" + m_Run + "')";
      IObjectList all = ps.Execute(null, both);
      Assert.Equal(2, all.Count);
      // Paged form: with both numbers 1, one object is skipped and one is taken, so it must be the
      // second of the full result, all[1].
      IObjectList afterFirst = ps.Execute(null, null, both, 1, 1);
      Assert.Single(afterFirst);
      Assert.Same(all[1].AsObject, afterFirst[0].AsObject);
      Person fetched = Find(second, "John");
      Assert.Equal("EasyStreet 1", fetched.Home.Address);
      Assert.Equal(new[] { "EasyStreet 1", "EasyStreet 2" }, fetched.OwnedBuildings.Select(b => b.Address).OrderBy(a => a).ToArray());
      // Ann and John share a home, so the Residents end that is read from the database holds both.
      Assert.Equal(2, fetched.Home.Residents.Count);
      Assert.Equal("John " + m_Run, fetched.FullName);
      fetched.FirstName = "Jack";
      // Deleting the second building must also drop it from John's OwnedBuildings once saved.
      fetched.OwnedBuildings.First(b => b.Address == "EasyStreet 2").AsIObject().Delete();
      Find(second, "Ann").Home = null;
      second.UpdateDatabase();

      PersistentEcoSpace third = NewSpace();
      Person changed = Find(third, "Jack");
      Assert.Equal(new[] { "EasyStreet 1" }, changed.OwnedBuildings.Select(b => b.Address).ToArray());
      Assert.Single(changed.Home.Residents);
      Assert.Null(Find(third, "Ann").Home);
      // John was renamed to Jack, so no person of this run has the first name John any more.
      Assert.Null(Find(third, "John"));
    }

    [Fact]
    public void ObjectsSavedByOneModelAreReadByAnotherWhoseClassesAreNumberedOtherwise()
    {
      PersistentEcoSpace writer = NewSpace();
      new Person(writer) { FirstName = "Ann", LastName = m_Run, Home = new Building(writer) { Address = m_Run } };
      writer.UpdateDatabase();

      // The demo's space has no AppSettings class, so its classes have other ids.
      EcoSilverlightDemo_ES.EcoSilverlightDemoEcoSpace demo = new EcoSilverlightDemo_ES.EcoSilverlightDemoEcoSpace();
      // Borrows a Firebird mapper configured from the same environment variable; the throwaway
      // space it comes from is never activated or recorded.
      demo.PersistenceMapper = new PersistentEcoSpace().PersistenceMapper;
      demo.Active = true;
      try
      {
        Person ann = Find(demo, "Ann");
        Assert.Equal(m_Run, ann.Home.Address);
      }
      finally
      {
        demo.Active = false;
      }
    }

    [Fact]
    public void ConflictingUpdateFromAnotherSpaceIsRefused()
    {
      PersistentEcoSpace first = NewSpace();
      new Person(first) { FirstName = "Eve", LastName = m_Run };
      first.UpdateDatabase();

      PersistentEcoSpace second = NewSpace(true);
      PersistentEcoSpace third = NewSpace(true);
      Person inSecond = Find(second, "Eve");
      Person inThird = Find(third, "Eve");
      // Ticks finer than the column keeps are lost on saving, and are no conflict with itself.
      inSecond.DateOfBirth = new DateTime(2000, 1, 2, 3, 4, 5).AddTicks(7);
      second.UpdateDatabase();
      inSecond.FirstName = "Eva";
      inSecond.DateOfBirth = inSecond.DateOfBirth.AddDays(1);
      // A second save from the same space must not count as a conflict with its own earlier save.
      second.UpdateDatabase();
      inThird.FirstName = "Evi";
      // This space's copy was fetched before the second space saved, so its update is refused.
      Assert.Throws<OptimisticLockException>(() => third.UpdateDatabase());
      // The refused update leaves the stored row with the second space's name.
      Assert.NotNull(Find(NewSpace(), "Eva"));
    }

    [Fact]
    public void SpaceWithAMapperButNoConnectionDoesNotActivate()
    {
      PersistentEcoSpace space = new PersistentEcoSpace();
      ((Eco.Persistence.PersistenceMapperFirebird)space.PersistenceMapper).Connection = null;
      // With the connection removed, activating fails, and the message mentions the connection.
      Exception e = Assert.ThrowsAny<Exception>(() => space.Active = true);
      Assert.Contains("connection", e.Message);
    }
  }
}
