/*
 * Tests OCL and action-language behaviour against the objects the DemoDataTests base class sets
 * up: John Smith, who owns three buildings and has a home, and Ann, who has none. Each test gets
 * the OCL or action-language service afresh from the shared m_EcoSpace through the two properties.
 * The tests cover plain evaluation, derived attributes, change subscriptions, list editing and the
 * errors the services raise. Two of them delete or rename objects and then count
 * Person.allInstances, so they depend on the base class's exact data.
 */
using System;
using System.Linq;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Package1;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// OCL over objects: evaluation, derived attributes, subscriptions and the action language,
  /// through the demo EcoSpace's services, on data like the demo program's CreateDemoData.
  /// </summary>
  public class OclObjectTests : DemoDataTests
  {
    /// <summary>
    /// Read-only OCL: the assignment test shows this service refuses ':=', which only
    /// ActionLanguage accepts.
    /// </summary>
    IOclService Ocl
    {
      get { return m_EcoSpace.GetEcoService<IOclService>(); }
    }

    /// <summary>
    /// Accepts assignments and ';' sequences; its Evaluate returns the value of the last expression
    /// in a sequence.
    /// </summary>
    IActionLanguageService ActionLanguage
    {
      get { return m_EcoSpace.GetEcoService<IActionLanguageService>(); }
    }

    /// <summary>
    /// Counts what it receives; after its subscriptions are cancelled it is no longer alive.
    /// </summary>
    class CountingSubscriber : ISubscriber
    {
      /// <summary>
      /// Stays true until CancelSubscriptions, and is reported both from Receive and from IsAlive.
      /// </summary>
      bool m_Alive = true;
      public int Received;

      /// <summary>
      /// Counts every call, even after cancelling, so an unchanged count after CancelSubscriptions
      /// means the publisher did not call it at all.
      /// </summary>
      public bool Receive(object sender, EventArgs e)
      {
        Received++;
        return m_Alive;
      }

      public bool IsAlive()
      {
        return m_Alive;
      }

      public void CancelSubscriptions()
      {
        m_Alive = false;
      }
    }

    [Fact]
    public void ExpressionsOnAPersonAreEvaluated()
    {
      IElement john = m_John.AsIObject();
      IElement fullName = Ocl.Evaluate(john, "self.FirstName + ' ' + self.LastName");
      Assert.Equal("John Smith", fullName.AsObject);
      Assert.Equal(typeof(string), fullName.UmlType.ObjectType);
      // John owns three buildings in the base data, and a size comes back typed as int rather than
      // as an element count object.
      IElement size = Ocl.Evaluate(john, "self.OwnedBuildings->size");
      Assert.Equal(3, size.AsObject);
      Assert.Equal(typeof(int), size.UmlType.ObjectType);
      Assert.Equal("EasyStreet 1", Ocl.Evaluate(john, "self.Home.Address").AsObject);
    }

    [Fact]
    public void AllInstancesAreSelectedAndCollected()
    {
      // A null context element is used because allInstances needs no self. Only John has a Home,
      // so the select keeps one person and collect yields just his first name.
      IElement names = Ocl.Evaluate((IElement)null, "Person.allInstances->select(p | p.Home <> nil)->collect(p | p.FirstName)");
      Assert.Equal(new[] { "John" }, names.GetAsCollection().Cast<IElement>().Select(e => e.AsObject).ToArray());
      Assert.Equal(2, Ocl.Evaluate((IElement)null, "Person.allInstances->size").AsObject);
    }

    [Fact]
    public void FullNameIsDerivedAndFollowsFirstName()
    {
      Assert.Equal("John Smith", m_John.FullName);
      m_John.FirstName = "Jack";
      Assert.Equal("Jack Smith", m_John.FullName);
      Assert.Equal("Jack Smith", Ocl.Evaluate(m_John.AsIObject(), "self.FullName").AsObject);
    }

    [Fact]
    public void SubscriberIsToldOfChangesUntilCancelled()
    {
      CountingSubscriber subscriber = new CountingSubscriber();
      // Subscribes to every object on the path self.Home.Address, so a change to John's home
      // address must notify, and a change to Ann must not.
      Ocl.EvaluateAndSubscribe(m_John.AsIObject(), "self.Home.Address", subscriber, null);
      m_John.Home.Address = "EasyStreet 9";
      Assert.True(subscriber.Received > 0);
      int received = subscriber.Received;
      m_Ann.FirstName = "Anna";
      Assert.Equal(received, subscriber.Received);
      // From here Receive would answer false, and the count must stay put across the next change.
      subscriber.CancelSubscriptions();
      m_John.Home.Address = "EasyStreet 10";
      Assert.Equal(received, subscriber.Received);
    }

    [Fact]
    public void ActionLanguageAssignsAndRunsSequences()
    {
      ActionLanguage.Execute(m_John.AsIObject(), "self.FirstName := 'Jim'");
      Assert.Equal("Jim", m_John.FirstName);
      ActionLanguage.Execute(m_John.AsIObject(), "self.LastName := 'Brown'; self.Home := nil");
      Assert.Equal("Brown", m_John.LastName);
      Assert.Null(m_John.Home);
      // The sequence's value is that of its last part, FullName, which is derived from the names
      // just set.
      Assert.Equal("Jim Brown", ActionLanguage.Evaluate(m_John.AsIObject(), "self.FirstName := 'Jim'; self.FullName").AsObject);
    }

    [Fact]
    public void ActionLanguageEditsLists()
    {
      // The index is zero-based: removing at 0 drops the first of John's three buildings and
      // leaves the other two in order.
      ActionLanguage.Execute(m_John.AsIObject(), "self.OwnedBuildings->removeAt(0)");
      Assert.Equal(new[] { "EasyStreet 2", "EasyStreet 3" }, m_John.OwnedBuildings.Select(b => b.Address).ToArray());
      ActionLanguage.Execute(m_John.AsIObject(), "self.OwnedBuildings->clear");
      Assert.Empty(m_John.OwnedBuildings);
    }

    [Fact]
    public void SetToNullEmptiesOnlyNullableAttributes()
    {
      // LastName is a string attribute and can be emptied; Home is a single link, and the action
      // language refuses setToNull there with an OCL error and leaves the link as it was.
      ActionLanguage.Execute(m_John.AsIObject(), "self.LastName.setToNull");
      Assert.Null(m_John.LastName);
      Assert.ThrowsAny<EBoldOCLError>(() => ActionLanguage.Execute(m_John.AsIObject(), "self.Home.setToNull"));
      Assert.NotNull(m_John.Home);
    }

    [Fact]
    public void SingletonIsRefusedForAClassNotMarkedSo()
    {
      // Person is not marked as a singleton, so oclSingleton fails, names the class, and creates
      // no object, as the unchanged count of two shows.
      EBoldOCLError e = Assert.ThrowsAny<EBoldOCLError>(() => ActionLanguage.Evaluate((IElement)null, "Person.oclSingleton"));
      Assert.Contains("Person", e.Message);
      Assert.Equal(2, Ocl.Evaluate((IElement)null, "Person.allInstances->size").AsObject);
    }

    [Fact]
    public void AssignmentIsNotAllowedInPlainOcl()
    {
      Assert.ThrowsAny<EBoldOCLError>(() => Ocl.Evaluate(m_John.AsIObject(), "self.FirstName := 'Jim'"));
      Assert.Equal("John", m_John.FirstName);
    }

    [Fact]
    public void NullAndDeletedObjectsAreChecked()
    {
      // Ann has no Home, so the path yields no value. The '?.' accepts either a null result or an
      // element whose value is null.
      Assert.Null(Ocl.Evaluate(m_Ann.AsIObject(), "self.Home.Address")?.AsObject);
      IObject ann = m_Ann.AsIObject();
      ann.Delete();
      // A deleted object leaves allInstances at once. Evaluating on the deleted object then raises
      // an error that mentions the deletion.
      Assert.Equal(1, Ocl.Evaluate((IElement)null, "Person.allInstances->size").AsObject);
      EBoldOCLError e = Assert.ThrowsAny<EBoldOCLError>(() => Ocl.Evaluate(ann, "self.FirstName"));
      Assert.Contains("deleted", e.Message);
    }
  }
}
