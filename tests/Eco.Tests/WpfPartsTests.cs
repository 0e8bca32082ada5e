/*
 * Checks, on a plain active demo space with no WPF involved, three things: the two-ended link
 * between Class1 and Class2, the Count notices raised by EcoObservableCollection, and the report
 * behind action A1. For the report, it checks its XML template and the values that ReportElement
 * reads from an object by OCL expressions. Scalars come back as values, single objects as
 * ReportElement, and multi-links as List<ReportElement>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Actions.Runtime;
using Eco.Handles;
using Eco.Report;
using Eco.Services;
using Eco.Silverlight;
using Eco.ViewModel.Runtime;
using EcoSilverlightDemo_ES;
using Package1;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// What the WPF parts rest on outside WPF: the demo program's Class1 and Class2, and the report
  /// that the demo's action brings up, whose template reads values of an object through ReportElement.
  /// </summary>
  public class WpfPartsTests : IDisposable
  {
    readonly EcoSilverlightDemoEcoSpace m_EcoSpace = new EcoSilverlightDemoEcoSpace();

    public WpfPartsTests()
    {
      m_EcoSpace.Active = true;
    }

    public void Dispose()
    {
      m_EcoSpace.AllowDeactivateDirty = true;
      m_EcoSpace.Active = false;
    }

    [Fact]
    public void DemoListBindsToClass1sMultiLinkOfClass2()
    {
      Class1 c1 = new Class1(m_EcoSpace);
      Class2 cc = new Class2(m_EcoSpace);
      c1.Class2.Add(cc);
      // Adding to the multi-link sets the single end on the other object.
      Assert.Same(c1, cc.Class1);
      Class2 other = new Class2(m_EcoSpace) { Class1 = c1 };
      // Setting the single end appends to the owner's list after the earlier item.
      Assert.Equal(new[] { cc, other }, c1.Class2.ToArray());
      cc.Class1 = null;
      // Setting the single end to null removes the object from the list.
      Assert.Equal(new[] { other }, c1.Class2.ToArray());
    }

    [Fact]
    public void ObservableCollectionRaisesCountAfterTheListChanges()
    {
      Class1 c1 = new Class1(m_EcoSpace);
      // The collection wraps the live link list, so Add and Remove change the link itself.
      EcoObservableCollection<Class2> items = new EcoObservableCollection<Class2>(c1.Class2);
      List<int> counts = new List<int>();
      items.PropertyChanged += (s, e) => { if (e.PropertyName == "Count") counts.Add(items.Count); };
      Class2 cc = new Class2(m_EcoSpace);
      items.Add(cc);
      items.Remove(cc);
      DisplayQueue.DisplayAll();
      // The counts are 1 then 0, so each Count notice shows the list as it stood after its own
      // change.
      Assert.Equal(new[] { 1, 0 }, counts);
    }

    [Fact]
    public void PersonReportShipsWithTheActionAndRendersThePersonsValues()
    {
      ViewModelDefinitionsInApplication.Init(m_EcoSpace);
      // Action A1 names the report it brings up, and that name resolves to XML containing a
      // ReportTemplate.
      AbstractActionRuntime show = ViewModelDefinitionsInApplication.GetActionsRuntime(m_EcoSpace.GetType()).AllActionsByIdentity["A1"];
      string xml = ViewModelDefinitionsInApplication.ReportXmlDefFromName(show.BringUpReport_Name, m_EcoSpace.GetType());
      Assert.Contains("r:ReportTemplate", xml);

      Person john = new Person(m_EcoSpace) { FirstName = "John", LastName = "Smith", DateOfBirth = new DateTime(1970, 5, 1) };
      john.Home = new Building(m_EcoSpace) { Address = "EasyStreet 1" };
      john.OwnedBuildings.Add(john.Home);
      john.OwnedBuildings.Add(new Building(m_EcoSpace) { Address = "EasyStreet 2" });
      // Each indexer key is an OCL expression evaluated on the wrapped object through the space's
      // OCL service.
      ReportElement root = new ReportElement(EcoServiceHelper.GetOclService(m_EcoSpace), john.AsIObject());
      Assert.Equal(new object[] { john.FullName, new DateTime(1970, 5, 1), "EasyStreet 1", 2 },
        new[] { root["self.FullName"], root["self.DateOfBirth"], root["self.Home.Address"], root["self.OwnedBuildings->size"] });
      List<ReportElement> items = Assert.IsType<List<ReportElement>>(root["self.OwnedBuildings"]);
      Assert.Equal(new[] { "EasyStreet 1", "EasyStreet 2" }, items.Select(i => i["self.Address"]));
      Assert.Equal("EasyStreet 1", Assert.IsType<ReportElement>(root["self.Home"])["self.Address"]);

      ReportElement nobody = new ReportElement(EcoServiceHelper.GetOclService(m_EcoSpace), new Person(m_EcoSpace).AsIObject());
      // An empty single link gives null, and so does any path that goes on through it.
      Assert.Null(nobody["self.Home"]);
      Assert.Null(nobody["self.Home.Address"]);
      // An empty multi-link still yields a list, just with no elements.
      Assert.Empty(Assert.IsType<List<ReportElement>>(nobody["self.OwnedBuildings"]));
    }
  }
}
