/*
 * Tests exercise objects of the demo space directly: attributes, links kept in step from both
 * ends, link change callbacks, untyped access, deletion and type checks. Each test gets a newly
 * activated space. Dispose allows dirty deactivation because the tests leave new, unsaved objects
 * behind.
 */
using System;
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using EcoSilverlightDemo_ES;
using Package1;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// The object runtime on the demo EcoSpace, used as the demo program's CreateDemoData uses it.
  /// </summary>
  public class ObjectRuntimeTests : IDisposable
  {
    readonly EcoSilverlightDemoEcoSpace m_EcoSpace = new EcoSilverlightDemoEcoSpace();

    public ObjectRuntimeTests()
    {
      m_EcoSpace.Active = true;
    }

    public void Dispose()
    {
      m_EcoSpace.AllowDeactivateDirty = true;
      m_EcoSpace.Active = false;
    }

    [Fact]
    public void DeactivatingWithDirtyObjectsIsRefusedUnlessAllowed()
    {
      // One new, unsaved person makes the space dirty, so deactivating throws and the space stays
      // active.
      new Person(m_EcoSpace);
      Assert.Throws<InvalidOperationException>(() => m_EcoSpace.Active = false);
      Assert.True(m_EcoSpace.Active);
      m_EcoSpace.AllowDeactivateDirty = true;
      m_EcoSpace.Active = false;
      Assert.False(m_EcoSpace.Active);
    }

    [Fact]
    public void TypedObjectsKeepTheirAttributes()
    {
      DateTime born = new DateTime(1970, 5, 6);
      Person p = new Person(m_EcoSpace) { FirstName = "John", LastName = "Smith", DateOfBirth = born };
      Building b = new Building(m_EcoSpace) { Address = "EasyStreet 1" };
      Assert.Equal(new object[] { "John", "Smith", born, "EasyStreet 1" }, new object[] { p.FirstName, p.LastName, p.DateOfBirth, b.Address });
    }

    [Fact]
    public void SingleLinkIsKeptInStepFromEitherEnd()
    {
      Person p = new Person(m_EcoSpace);
      Building home = new Building(m_EcoSpace), other = new Building(m_EcoSpace);
      p.Home = home;
      Assert.Contains(p, home.Residents);
      // Adding p to other's residents moves p's single Home link, so p leaves home's residents.
      other.Residents.Add(p);
      Assert.Same(other, p.Home);
      Assert.DoesNotContain(p, home.Residents);
      // Clearing Home from the person's side also empties the other end.
      p.Home = null;
      Assert.Empty(other.Residents);
    }

    [Fact]
    public void MultiLinkIsKeptInStepFromEitherEnd()
    {
      Person p = new Person(m_EcoSpace), q = new Person(m_EcoSpace);
      Building b1 = new Building(m_EcoSpace), b2 = new Building(m_EcoSpace), b3 = new Building(m_EcoSpace);
      p.OwnedBuildings.Add(b1);
      p.OwnedBuildings.Add(b2);
      // Inserting at 1 places b3 between b1 and b2 and sets b3's Owner to p.
      p.OwnedBuildings.Insert(1, b3);
      Assert.Equal(new[] { b1, b3, b2 }, p.OwnedBuildings.ToArray());
      Assert.Same(p, b3.Owner);
      // Removing b1 from the list clears its Owner.
      p.OwnedBuildings.Remove(b1);
      Assert.Null(b1.Owner);
      // Setting Owner to q moves b2 out of p's list and into q's.
      b2.Owner = q;
      Assert.Equal(new[] { b3 }, p.OwnedBuildings.ToArray());
      Assert.Equal(new[] { b2 }, q.OwnedBuildings.ToArray());
    }

    /// <summary>
    /// A Person that records the single-link changes that the demo EcoSpace's LinkOperationCache
    /// reports to it.
    /// </summary>
    class TrackingPerson : Person, ISingleLinkCatcher
    {
      public readonly System.Collections.Generic.List<string> Changes = new System.Collections.Generic.List<string>();
      public TrackingPerson(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
      /// <summary>
      /// new hides Person's method, and the class reimplements the interface, so calls made through
      /// the interface reach this version.
      /// </summary>
      public new void SingleLinkModified(IAssociationEnd ae, IEcoObject oldValue, IEcoObject newValue)
      {
        // A null end prints as empty, so the first assignment is recorded as Home:->A.
        Changes.Add(ae.Name + ":" + (oldValue as Building)?.Address + "->" + (newValue as Building)?.Address);
      }
    }

    [Fact]
    public void LinkOperationCacheTellsThePersonWhenHomeChanges()
    {
      TrackingPerson p = new TrackingPerson(m_EcoSpace);
      Building a = new Building(m_EcoSpace) { Address = "A" }, b = new Building(m_EcoSpace) { Address = "B" };
      p.Home = a;
      p.Home = b;
      Assert.Equal(new[] { "Home:->A", "Home:A->B" }, p.Changes);
    }

    [Fact]
    public void ObjectsAreSeenUntyped()
    {
      IEcoTypeSystem ts = m_EcoSpace.GetEcoService<ITypeSystemService>().TypeSystem;
      // The factory makes a Person from its model class; untyped properties and typed accessors
      // then read the same values.
      IObject o = m_EcoSpace.GetEcoService<IObjectFactoryService>().CreateNewObject((IClass)ts.GetClassifierByName("Person"));
      Person p = (Person)o.AsObject;
      o.Properties["FirstName"].AsObject = "Ann";
      Assert.Equal("Ann", p.FirstName);
      p.LastName = "Lee";
      Assert.Equal("Lee", p.AsIObject().Properties["LastName"].AsObject);
    }

    [Fact]
    public void DeletedObjectLosesItsLinksAndTheDirtyListFollows()
    {
      Person p = new Person(m_EcoSpace);
      Building home = new Building(m_EcoSpace), owned = new Building(m_EcoSpace);
      p.Home = home;
      p.OwnedBuildings.Add(owned);
      IDirtyListService dirty = m_EcoSpace.GetEcoService<IDirtyListService>();
      // The person and both buildings are new, so three objects are dirty; deleting home drops it
      // to two.
      Assert.Equal(3, dirty.AllDirtyObjects().Count);

      home.AsIObject().Delete();
      Assert.Null(p.Home);
      Assert.True(home.AsIObject().Deleted);
      Assert.Equal(2, dirty.AllDirtyObjects().Count);
      // A deleted object refuses writes.
      Assert.Throws<InvalidOperationException>(() => home.Address = "gone");

      // Deleting the owner also clears the owned building's link.
      p.AsIObject().Delete();
      Assert.Null(owned.Owner);
    }

    [Fact]
    public void ObjectOfTheWrongClassIsRefusedInALink()
    {
      Person p = new Person(m_EcoSpace);
      IObject other = new Person(m_EcoSpace).AsIObject();
      // Home holds a Building, so a Person set through the untyped property is refused.
      Assert.Throws<ArgumentException>(() => p.AsIObject().Properties["Home"].AsObject = other.AsObject);
    }
  }
}
