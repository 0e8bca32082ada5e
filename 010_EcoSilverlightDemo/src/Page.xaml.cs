/*
 * Sets up a demo page around an ECO object space. The constructor creates the space and gives it a
 * Firebird persistence mapper when a connection string is set. It then activates the space, builds
 * the view model definitions and creates demo people and buildings. Next it hosts a
 * ViewModelSLUserControl rooted at the first person, then wires the menu and binds a list to a
 * Class1's Class2 collection. The order matters: the space must be active before definitions are
 * initialized and objects are created. CreateDemoData must run before the first root assignment,
 * because it sets _p and _p2.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using EcoSilverlightDemo_ES;
using Package1;
using WECPOFLogic;

using Eco.ViewModel.Silverlight;
using Eco.Handles;
using Eco.Persistence;
using FirebirdSql.Data.FirebirdClient;

namespace EcoSilverlightDemo
{
  public partial class Page : UserControl
  {
    private MenuHandling _MenuHandling;
    private EcoSilverlightDemoEcoSpace _ecoSpace;
    private Package1.Person _p;
    private Package1.Person _p2;
    private Eco.ViewModel.Silverlight.ViewModelSLUserControl _viewModelControl;
    private Class1 c1;
    private ObservableCollection<Class2> obs;



    public Page()
    {
      InitializeComponent();
      Eco.Silverlight.DequeuerSL.Active = true;

      // eco startup code for silverlight app which must be 
      // run before connecting to database etc........
      
      // init Eco and objectspace
      _ecoSpace = new EcoSilverlightDemoEcoSpace();
      // Stored in the Firebird database that ECO_FIREBIRD_CONNECTION names, as the example does;
      // without it the space has no persistence mapper and Save reports so.
      string connection = Environment.GetEnvironmentVariable("ECO_FIREBIRD_CONNECTION");
      if (!string.IsNullOrEmpty(connection))
      {
        PersistenceMapperFirebird mapper = new PersistenceMapperFirebird() { Connection = new FbConnection(connection) };
        // The mapper is fully configured and assigned before the space is activated below, so
        // activation sees the persistence setup.
        mapper.InitializeSqlDatabaseConfig();
        _ecoSpace.PersistenceMapper = mapper;
      }
      _ecoSpace.Active = true;

      // build runtime constructions for uidefs
      Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.Init(_ecoSpace);

      // functionality to create some demo data
      CreateDemoData();

      // end eco startup code

      // create a viewmodelcontrol 
      
      _viewModelControl = new ViewModelSLUserControl();
      _viewModelControl.EcoSpaceType = typeof(EcoSilverlightDemoEcoSpace);
      // Both the space type and the live space instance are given, so the control works against
      // the same objects the page created.
      _viewModelControl.SetEcoSpace(_ecoSpace);
      
      _viewModelControl.ViewModelName = "TestViewModel";   
      
      // add the control to a main panel

      TOPPanel.Children.Insert(0, _viewModelControl);
      // Called directly with null sender and args, which the handler ignores; it shows _p, already
      // filled in by CreateDemoData.
      Button_AssignPerson1ToControl(null, null);

      double y = myWinEnv.ActualHeight;



      _MenuHandling = new MenuHandling(_ecoSpace);
      // The menu handler shares the page's object space; its menu is built first, then installed
      // into the window environment.
      _MenuHandling.InitMainMenu(MainMenu, myWinEnv, this);
     
      myWinEnv.InstallMenuHandling(_MenuHandling);

      c1 = new Class1(_ecoSpace);
      obs = new ObservableCollection<Class2>();

      // The list shows c1's own Class2 collection, which AddC2 extends with each new object.
      MyListView.ItemsSource = c1.Class2;
    }

    private void CreateDemoData()
    {
      // Creates two people: the first owns four buildings, one of them his home, and the second
      // lives in that home.
      _p = new Person(_ecoSpace);
      _p.FirstName = "John";
      _p.LastName = "Smith";
      _p.DateOfBirth = DateTime.Now;
      
      _p.Home = new Building(_ecoSpace) { Address = "EasyStreet 1" };

      Building b1 = new Building(_ecoSpace) { Address = "EasyStreet 2" };
      Building b2 = new Building(_ecoSpace) { Address = "EasyStreet 3" };
      Building b3 = new Building(_ecoSpace) { Address = "EasyStreet 4" };

      // The home is added to the owned buildings too, so it counts among the four the first person
      // owns.
      _p.OwnedBuildings.Add(_p.Home);
      _p.OwnedBuildings.Add(b1);
      _p.OwnedBuildings.Add(b2);
      _p.OwnedBuildings.Add(b3);

      _p2 = new Person(_ecoSpace);
      _p2.FirstName = "Some";
      _p2.LastName = "Otherguy";
      _p2.DateOfBirth = DateTime.Now;

      // Links the second person to the first through the shared home building.
      _p.Home.Residents.Add(_p2);
      
    }

    private void Page_CollectionChanged(object sender, 
      System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
    }


    private void Button_AssignPerson1ToControl(object sender, RoutedEventArgs e)
    {
      _viewModelControl.RootObject = _p;
    }

    private void Button_AssignPerson2ToControl(object sender, RoutedEventArgs e)
    {
      _viewModelControl.RootObject = _p2;
    }

    private void Button_CreateANewBuilding(object sender, RoutedEventArgs e)
    {
      // The building is only created in the object space; it is attached to no person.
      Building bb = new Building(_ecoSpace);
      bb.Address = "New building";
    }


    private void Button_TryOutWECPOFForSilverlight_Click(object sender, RoutedEventArgs e)
    {
      WecpofGrid.Visibility = System.Windows.Visibility.Visible;

    }

    private void AddC2(object sender, RoutedEventArgs e)
    {
      // Each new Class2 goes into both c1's collection and the local obs collection.
      Class2 cc = new Class2(_ecoSpace);
      c1.Class2.Add(cc);

      obs.Add(cc);

    }

    private void cc_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      MessageBox.Show("VAFAN");
    }

    private void XXX_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      MessageBox.Show("SATAN");
    }

    private void DeleteC2(object sender, RoutedEventArgs e)
    {
    }


  }
}
