/*
 * Tests the Package1 view models and actions against an active demo EcoSpace. The constructor
 * builds a graph in which m_John owns four buildings, the first of which is also his home and has
 * m_Other as a second resident. Each test then wraps that graph in a typed or untyped view model.
 * Changes to objects reach view models only as display-queue notices, so tests call
 * DisplayQueue.DisplayAll before checking them, and Dispose calls it before deactivating the
 * space. Recorder collects the calls that ViewModelRTCreator.Iterate makes to its data and UI
 * creators. c_Column builds XML columns for small spans that the tests load from strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Actions.Runtime;
using Eco.Handles;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Eco.Xaml;
using EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel;
using EcoSilverlightDemo_ES;
using Xunit;
using Building = Package1.Building;
using Person = Package1.Person;

namespace Eco.Tests
{
  /// <summary>
  /// View models and actions of Package1 (TestViewModel.spans, Package1.actions) on the demo EcoSpace,
  /// with the data of the demo program's CreateDemoData.
  /// </summary>
  public class ViewModelTests : IDisposable
  {
    /// <summary>
    /// xUnit makes a new instance of this class for each test, so every test gets its own space and
    /// objects.
    /// </summary>
    readonly EcoSilverlightDemoEcoSpace m_EcoSpace = new EcoSilverlightDemoEcoSpace();
    readonly Person m_John, m_Other;
    readonly Building m_Home;

    public ViewModelTests()
    {
      // The space is activated before Init and before any object is created in it.
      m_EcoSpace.Active = true;
      // Registers the model's view models and actions, which the tests then look up by the space's
      // type through SpaceType.
      ViewModelDefinitionsInApplication.Init(m_EcoSpace);
      m_John = new Person(m_EcoSpace) { FirstName = "John", LastName = "Smith", DateOfBirth = DateTime.Now };
      // The home is also added as the first owned building below, so OwnedBuildings holds the home
      // at index 0 and three more after it.
      m_Home = m_John.Home = new Building(m_EcoSpace) { Address = "EasyStreet 1" };
      m_John.OwnedBuildings.Add(m_Home);
      // i runs 2, 3, 4, adding three buildings for four owned in all.
      for (int i = 2; i <= 4; i++)
        m_John.OwnedBuildings.Add(new Building(m_EcoSpace) { Address = "EasyStreet " + i });
      m_Other = new Person(m_EcoSpace) { FirstName = "Some", LastName = "Otherguy", DateOfBirth = DateTime.Now };
      // The home's residents are now m_John, reached from his Home link, followed by m_Other,
      // which is the order asserted on the first owned building's Residents.
      m_Home.Residents.Add(m_Other);
    }

    public void Dispose()
    {
      // View-model members wait in the display queue; they are read while their space is active.
      DisplayQueue.DisplayAll();
      // The objects are never saved, so without this the space could not be deactivated while they
      // are dirty.
      m_EcoSpace.AllowDeactivateDirty = true;
      m_EcoSpace.Active = false;
    }

    Type SpaceType
    {
      get { return m_EcoSpace.GetType(); }
    }

    [Fact]
    public void InitRegistersTheViewModelsOfTheModelAssembly()
    {
      Assert.True(ViewModelDefinitionsInApplication.HasViewModel("TestViewModel", SpaceType));
      // Person is the only class with a view model, and Building has none.
      Assert.Equal(new[] { "TestViewModel" }, ViewModelDefinitionsInApplication.ViewModelsFromClass((IClass)m_EcoSpace.TypeSystem.GetClassifierByName("Person"), m_EcoSpace));
      Assert.Empty(ViewModelDefinitionsInApplication.ViewModelsFromClass((IClass)m_EcoSpace.TypeSystem.GetClassifierByName("Building"), m_EcoSpace));
      Assert.False(ViewModelDefinitionsInApplication.HasViewModel("NoSuchViewModel", SpaceType));
      // The lookups report an unknown name with false and null, but CreateFromViewModel below
      // throws a plain Exception whose message names it.
      Assert.Null(ViewModelDefinitionsInApplication.ViewModelFromName("NoSuchViewModel", m_EcoSpace));
      Exception e = Assert.Throws<Exception>(() => ViewModelHelper.CreateFromViewModel("NoSuchViewModel", m_EcoSpace, m_John));
      Assert.Equal("No such viewmodel NoSuchViewModel", e.Message);
    }

    [Fact]
    public void ActionsAreReadFromTheActionsFile()
    {
      ActionsRuntime actions = ViewModelDefinitionsInApplication.GetActionsRuntime(SpaceType);
      // Of the global actions, the first is the one that shows a view model modally with a Control
      // modifier, and the last runs the framework's Save.
      GlobalActionRuntime show = actions.GlobalActions.First(), save = actions.GlobalActions.Last();
      Assert.Equal(new object[] { "ShowFirstPerson", "TestViewModel", true, ExecuteFrameworkRuntimeActionRT.None, true, ExecuteFrameworkRuntimeActionRT.Save },
        new object[] { show.Name, show.BringUpViewModel_Name, show.ViewModelIsModal, show.ExecuteFrameworkRuntimeAction, show.ShortcutKeyModifierControl, save.ExecuteFrameworkRuntimeAction });
      Assert.Equal("TestViewModel", actions.ContextActions.Single().ViewModelContext_Name);
      ClassActionRuntime add = actions.ClassActions.Single();
      // The class action's menu group is resolved by its id to the group's name and sort key.
      Assert.Equal(new[] { "AddownedBuilding", "Person", "Person", "1" }, new[] { add.Name, add.ClassToPerformActionOn_Name, add.SubMenuGroup, add.SubMenuGroupSortKey });
      // The file defines four actions in all, keyed by their ids.
      Assert.Equal(new[] { "A1", "A2", "A3", "A4" }, actions.AllActionsByIdentity.Keys.OrderBy(k => k));
    }

    [Fact]
    public void TypedViewModelReadsAndWritesThePerson()
    {
      TestViewModel_Impl root = TestViewModel.CreateTestViewModel(m_EcoSpace, m_John).Root;
      // Home is a nested view-model class shown through AsString, while Home2 yields the Building
      // object itself.
      Assert.Equal(new object[] { "John", "John Smith", "EasyStreet 1", m_Home },
        new object[] { root.FirstName, root.FullName, root.Home.AsString, root.Home2 });
      Assert.Equal(new[] { "EasyStreet 1", "EasyStreet 2", "EasyStreet 3", "EasyStreet 4" }, root.OwnedBuildings.Select(b => b.Address));
      // The first owned building is the home, so its residents are the owner and then the second
      // person.
      Assert.Equal(new[] { "John Smith", "Some Otherguy" }, root.OwnedBuildings[0].Residents.Select(r => r.Fullname));
      Assert.Equal("Some", root.OwnedBuildings[0].Residents[1].NewColumn.FirstName);
      Assert.Equal(4, root.Home_PickList.Count);
      // A write through the typed view model reaches the object at once, with no display queue
      // involved.
      root.FirstName = "Jim";
      Assert.Equal("Jim", m_John.FirstName);
    }

    [Fact]
    public void ComboBoxFindsTheColumnsValueAmongThePickListRowsAndSetsAnother()
    {
      TestViewModel_Impl root = TestViewModel.CreateTestViewModel(m_EcoSpace, m_John).Root;
      VMNativeTypeAttribute home2 = (VMNativeTypeAttribute)root["Home2"];
      // What 007's combo box does: a row's value is read by the path it binds as SelectedValuePath.
      Func<VMClass, object> rowValue = row => CommonXamlStuff.PickListValuePath.Split('.').Aggregate((object)row, (o, p) => o.GetType().GetProperty(p).GetValue(o));
      // Exactly one pick-list row yields the column's current value, which is the owner's home.
      Assert.Equal(1, root.Home_PickList.Count(row => object.Equals(rowValue(row), home2.Value)));
      Home_PickListPresentation other = root.Home_PickList.Last();
      // Assigning the last row's value makes that building the home, which is the fourth owned
      // building.
      home2.Value = rowValue(other);
      Assert.Equal("EasyStreet 4", m_John.Home.Address);
      // Reading Home2 again gives the new object, not a cached one.
      Assert.Same(m_John.Home, root.Home2);
    }

    [Fact]
    public void ChangeOfThePersonReachesTheViewModelWhenTheDisplayQueueRuns()
    {
      TestViewModel_Impl root = TestViewModel.CreateTestViewModel(m_EcoSpace, m_John).Root;
      Assert.Equal("John Smith", root.FullName);
      List<string> changed = new List<string>();
      root.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
      m_John.FirstName = "Jim";
      // Changing the object raises nothing on the view model yet, because the notices wait in the
      // display queue.
      Assert.Empty(changed);
      DisplayQueue.DisplayAll();
      // FullName is derived from FirstName, so the derived column is among those reported once the
      // queue runs.
      Assert.Contains("FullName", changed);
      Assert.Equal("Jim Smith", root.FullName);
    }

    [Fact]
    public void FlagsAndValidationsFollowTheirExpressions()
    {
      TestViewModel_Impl john = TestViewModel.CreateTestViewModel(m_EcoSpace, m_John).Root;
      // A person with no names set, used to drive the flags and the validation to their other
      // values.
      TestViewModel_Impl nobody = TestViewModel.CreateTestViewModel(m_EcoSpace, new Person(m_EcoSpace)).Root;
      // With names given, the owned buildings are visible, nothing is read-only, and the last-name
      // validation passes.
      Assert.Equal(new[] { true, false, false, true, true }, new[] { john.TestViewModel_OwnedBuildings_Visible, john.TestViewModel_AddownedBuilding_ReadOnly, john.TestViewModel_FirstName_ReadOnly, john.TestViewModel_FirstName_Visible, (bool)((VMNativeTypeAttribute)john["Validation_LastNameGiven"]).Value });
      // With no names, the owned-building list is hidden, the add action and the whole view model
      // are read-only, and the validation fails.
      Assert.Equal(new[] { false, true, false, false }, new[] { nobody.TestViewModel_OwnedBuildings_Visible, nobody.TestViewModel_AddownedBuilding_ReadOnly, nobody.TestViewModel_CompleteVM_ReadOnly, (bool)((VMNativeTypeAttribute)nobody["Validation_LastNameGiven"]).Value });
      Eco.ViewModel.Runtime.ViewModel vm = john.VMClassDescriptor.ViewModelClass.ViewModel;
      // The untyped view model behind the typed root gets its element set before its validation is
      // checked directly.
      vm.SetElement(m_John);
      Assert.True(vm.ViewModelValidations["LastNameGiven"].Check());
      Assert.Equal("A person needs a last name", vm.ViewModelValidations["LastNameGiven"].Message);
    }

    [Fact]
    public void ExecuteActionRunsTheActionOnTheCurrentObject()
    {
      Eco.ViewModel.Runtime.ViewModel vm = TestViewModel.CreateTestViewModel(m_EcoSpace, m_Other).Root.VMClassDescriptor.ViewModelClass.ViewModel;
      // The action runs on whatever this function returns, which here is m_Other.
      vm.RootViewModelClass.FunctionToFindCurrent = c => m_Other.AsIObject();
      vm.ExecuteAction("TestViewModel", "AddownedBuilding");
      // The home passes to m_Other, and since Owner is single-valued it also leaves m_John's list.
      Assert.Same(m_Other, m_Home.Owner);
      Assert.DoesNotContain(m_Home, m_John.OwnedBuildings);
      // An action name the view model doesn't have throws a plain Exception.
      Assert.Throws<Exception>(() => vm.ExecuteAction("TestViewModel", "NoSuchAction"));
    }

    [Fact]
    public void RowsThatMoveReachABoundListOnceEach()
    {
      TestViewModel_Impl root = TestViewModel.CreateTestViewModel(m_EcoSpace, m_John).Root;
      var rows = root.OwnedBuildings;
      // Starts as a copy of the rows, which the handler then keeps in step the way a bound list
      // would.
      List<object> bound = rows.Cast<object>().ToList();
      // What a bound control does with each notice.
      ((System.Collections.Specialized.INotifyCollectionChanged)rows).CollectionChanged += (s, e) =>
      {
        // Removes at the old index before inserting at the new one, so a move notice works in one
        // pass.
        if (e.OldItems != null) bound.RemoveAt(e.OldStartingIndex);
        // Only the first new item is inserted, so this copy stays right only if each notice
        // carries one row.
        if (e.NewItems != null) bound.Insert(e.NewStartingIndex, e.NewItems[0]);
      };
      Building last = m_John.OwnedBuildings[3];
      // Removing the fourth building and inserting it at 0 moves it to the front of the owned
      // list.
      m_John.OwnedBuildings.Remove(last);
      m_John.OwnedBuildings.Insert(0, last);
      DisplayQueue.DisplayAll();
      Assert.Equal(new[] { "EasyStreet 4", "EasyStreet 1", "EasyStreet 2", "EasyStreet 3" }, rows.Select(b => b.Address));
      // Had any row been announced twice or not at all, the copy would differ from the rows in
      // length or order.
      Assert.Equal(rows.Select(b => b.Address), bound.Cast<OwnedBuilding>().Select(b => b.Address));
    }

    [Fact]
    public void ACollectionColumnShowsARepeatedValueOnEachRow()
    {
      // Giving the home the same address as the second building makes the collection column hold a
      // repeated value.
      m_Home.Address = "EasyStreet 2";
      string xml = "<Span Name='Small' id='s' TabOrder='ColumnDesignOrder' ExpressionForReadOnly='false'><Class><Class idref='' Name='Person'/></Class><OwnedColumns>"
        + string.Format(c_Column, "k1", "Addresses", "self.OwnedBuildings.Address", "false", "StyleRef=''", "") + "</OwnedColumns></Span>";
      // Builds a one-class span from XML with the demo type system and opens it on m_John, with no
      // handle given.
      VMClass small = ViewModelHelper.CreateFromViewModel(m_EcoSpace, m_John, ViewModelRTCreator.LoadFromXmlString(xml, EcoSilverlightDemoEcoSpace.GetTypeSystemService()), null);
      var addresses = (VMNativeTypeCollection<string>)small["Addresses"];
      Assert.NotNull(addresses.Value);
      // The typed list keeps one entry per owned building, duplicates included, in link order.
      Assert.Equal(new[] { "EasyStreet 2", "EasyStreet 2", "EasyStreet 3", "EasyStreet 4" }, addresses.TypedList);
      m_Home.Address = "EasyStreet 1";
      DisplayQueue.DisplayAll();
      Assert.NotNull(addresses.Value);
      // After the rename and DisplayAll, the list is read anew rather than left with the repeated
      // value.
      Assert.Equal(new[] { "EasyStreet 1", "EasyStreet 2", "EasyStreet 3", "EasyStreet 4" }, addresses.TypedList);
    }

    [Fact]
    public void AnActionThatFailsReportsItsError()
    {
      Eco.ViewModel.Runtime.ViewModel vm = TestViewModel.CreateTestViewModel(m_EcoSpace, m_John).Root.VMClassDescriptor.ViewModelClass.ViewModel;
      // A handler that throws makes ExecuteAction fail with the handler's own exception, its type
      // and message unchanged.
      vm.OnViewModelActionExecute += (s, e) => { throw new InvalidOperationException("refused"); };
      Assert.Equal("refused", Assert.Throws<InvalidOperationException>(() => vm.ExecuteAction("TestViewModel", "AddownedBuilding")).Message);
    }

    /// <summary>
    /// Records what the view model's creators are given, in the order given.
    /// </summary>
    class Recorder : IViewDataCreator, IViewUICreator
    {
      /// <summary>
      /// Data takes handle names, "class.column" entries and "master&gt;detail" pairs, and UI takes
      /// the UI calls, each with a prefix that tells them apart.
      /// </summary>
      public readonly List<string> Data = new List<string>(), UI = new List<string>();
      /// <summary>
      /// Returning null gives Iterate no handle to work with, which is enough for recording names.
      /// </summary>
      RootedHandle IViewDataCreator.CreateHandle(Eco.ViewModel.Runtime.ViewModel vm, string name) { Data.Add(name); return null; }
      void IViewDataCreator.AddViewModelColumn(ViewModelClass vclass, ViewModelColumn vcol) { Data.Add(vclass.Name + "." + vcol.Name); }
      void IViewDataCreator.SetExpressionOnHandle(string exp, ViewModelClass vclass) { }
      void IViewDataCreator.ConnectMasterDetail(ViewModelClass vclassMaster, ViewModelClass vclassDetail) { Data.Add(vclassMaster.Name + ">" + vclassDetail.Name); }
      void IViewUICreator.PrepareDisplayGrid(Eco.ViewModel.Runtime.ViewModel vm) { }
      void IViewUICreator.SimpleUIFor(ViewModelColumn vcol) { UI.Add(vcol.ViewModelClass.Name + "." + vcol.Name); }
      void IViewUICreator.GridFor(ViewModelClass vclass) { UI.Add("grid " + vclass.Name); }
      void IViewUICreator.Combobox(ViewModelColumn vcol) { UI.Add("combo " + vcol.ViewModelClass.Name + "." + vcol.Name); }
      void IViewUICreator.Action(ViewModelColumn vcol, Action onExecute) { UI.Add("action " + vcol.Name); }
      void IViewUICreator.FinalizeUI(Eco.ViewModel.Runtime.ViewModel vm) { UI.Add("end"); }
      bool IViewUICreator.ReadOnly { get { return false; } }
    }

    [Fact]
    public void UntypedViewModelGivesClassesAndColumnsInTabOrder()
    {
      Recorder r = new Recorder();
      // The recorder serves as both the data and the UI creator, so both lists fill in the order
      // Iterate visits classes and columns.
      ViewModelDefinitionsInApplication.ViewModelFromName("TestViewModel", m_EcoSpace).Iterate(r, r, null, null, m_EcoSpace, null);
      // Entries with no '.' or '>' are handle names, one per view-model class.
      Assert.Equal(new[] { "TestViewModel", "Building", "OwnedBuilding", "Home_PickListPresentation", "Person", "SinglePerson", "Home_PickListPresentation2" }, r.Data.Where(d => !d.Contains(".") && !d.Contains(">")));
      Assert.Equal(new[] { "TestViewModel>Building", "TestViewModel>OwnedBuilding", "TestViewModel>Home_PickListPresentation", "OwnedBuilding>Person", "Person>SinglePerson", "SinglePerson>Home_PickListPresentation2" }, r.Data.Where(d => d.Contains(">")));
      Assert.Contains("TestViewModel.vCurrent_Person", r.Data);
      // The root's columns come first, including its combo box and its action, followed by the
      // nested classes' UI, and FinalizeUI adds "end" last.
      Assert.Equal(new[] { "TestViewModel.DateOfBirth", "TestViewModel.FirstName", "TestViewModel.LastName", "TestViewModel.FullName", "combo TestViewModel.Home2", "action AddownedBuilding",
        "Building.AsString", "grid OwnedBuilding", "grid Person", "SinglePerson.FirstName", "combo SinglePerson.Home", "end" }, r.UI);
    }

    /// <summary>
    /// The placeholders are the id, the name, the expression, IsAction, any extra attribute such as
    /// StyleRef, and the column's inner XML.
    /// </summary>
    const string c_Column = "<Column id='{0}' Name='{1}' Expression='{2}' XPos='0' YPos='0' ColSpan='1' RowSpan='1' IsAction='{3}' IsStatic='false' ExpressionForReadOnly='' ExpressionForVisible='true' PresentationString='' PresentationStringColSpan='1' {4}>{5}</Column>";

    [Fact]
    public void SpansColumnsWithoutARequiredAttributeAreDroppedAndUnknownActionsThrow()
    {
      // The three columns are Kept, which has StyleRef, NoStyleRef, which lacks that attribute,
      // and Act, an action column that refers to action A9.
      string xml = "<Span Name='Small' id='s' TabOrder='ColumnDesignOrder' ExpressionForReadOnly='self.LastName.isNull'><Class><Class idref='' Name='Person'/></Class><OwnedColumns>"
        + string.Format(c_Column, "k1", "Kept", "self.FirstName", "false", "StyleRef=''", "")
        + string.Format(c_Column, "k2", "NoStyleRef", "self.LastName", "false", "", "")
        + string.Format(c_Column, "k3", "Act", "", "true", "StyleRef=''", "<ActionToExecute><ClassAction idref='A9'/></ActionToExecute>")
        + "</OwnedColumns></Span>";
      ViewModelRTCreator creator = ViewModelRTCreator.LoadFromXmlString(xml, EcoSilverlightDemoEcoSpace.GetTypeSystemService());
      Eco.ViewModel.Runtime.ViewModel vm = creator.Iterate(new Recorder(), null, null, null, m_EcoSpace, null);
      List<ViewModelColumn> columns = vm.AllViewModelClasses["Small"].Columns;
      // The column without StyleRef is dropped, while the action column is kept even though its
      // action id is unknown.
      Assert.Equal(new[] { "Kept", "Act" }, columns.Select(c => c.Name));
      // A column without a read-only expression of its own is read-only when the view model is.
      Assert.Equal("self.LastName.isNull", vm.GetEffectiveReadOnlyExpression(columns[0]));
      // Action A9 is not among the registered actions, so resolving it throws
      // KeyNotFoundException.
      Assert.Throws<KeyNotFoundException>(() => columns[1].GetAbstractAction());
      // In the real view model, the single action column resolves to action A3.
      Assert.Equal("A3", ViewModelDefinitionsInApplication.ViewModelFromName("TestViewModel", m_EcoSpace).Iterate(new Recorder(), null, null, null, m_EcoSpace, null)
        .RootViewModelClass.Columns.Single(c => c.IsAction).GetAbstractAction().Id);
    }
  }
}
