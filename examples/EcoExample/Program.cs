using System;
using System.Linq;
using Eco.Exceptions;
using Eco.Handles;
using Eco.Linq;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.ViewModel.Runtime;
using EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel;
using EcoSilverlightDemo_ES;
using FirebirdSql.Data.FirebirdClient;
using Building = Package1.Building;
using Person = Package1.Person;

namespace EcoExample
{
  /// <summary>
  /// The framework's short example: what the demo program's Page does, without its window. It
  /// activates the demo EcoSpace (stored in the Firebird database that ECO_FIREBIRD_CONNECTION
  /// names, else in memory), creates the Page's demo data, evaluates OCL (the expressions given on
  /// the command line, else a few of its own), uses the TestViewModel, a LINQ query and an action
  /// of Package1.actions, and saves when a database is set.
  /// </summary>
  static class Program
  {
    static int Main(string[] args)
    {
      EcoSilverlightDemoEcoSpace space = new EcoSilverlightDemoEcoSpace();
      string connection = Environment.GetEnvironmentVariable("ECO_FIREBIRD_CONNECTION");
      if (!string.IsNullOrEmpty(connection))
      {
        PersistenceMapperFirebird mapper = new PersistenceMapperFirebird();
        mapper.InitializeSqlDatabaseConfig();
        mapper.Connection = new FbConnection(connection);
        space.PersistenceMapper = mapper;
      }
      space.Active = true;
      ViewModelDefinitionsInApplication.Init(space);

      // The demo data of Page.CreateDemoData.
      Person john = new Person(space) { FirstName = "John", LastName = "Smith", DateOfBirth = DateTime.Now };
      john.Home = new Building(space) { Address = "EasyStreet 1" };
      john.OwnedBuildings.Add(john.Home);
      for (int i = 2; i <= 4; i++)
        john.OwnedBuildings.Add(new Building(space) { Address = "EasyStreet " + i });
      Person other = new Person(space) { FirstName = "Some", LastName = "Otherguy", DateOfBirth = DateTime.Now };
      john.Home.Residents.Add(other);

      int result = 0;
      string[] expressions = args.Length > 0 ? args : new[] {
        "Person.allInstances->size", "Person.allInstances->select(p | p.OwnedBuildings->notEmpty).FullName",
        "Building.allInstances->select(b | b.Residents->notEmpty).Address" };
      foreach (string expression in expressions)
      {
        try
        {
          Console.WriteLine("{0} = {1}", expression, Show(space.Ocl.Evaluate(expression, null)));
        }
        catch (EcoException e)
        {
          Console.WriteLine("{0}: {1}", expression, e.Message);
          result = 1;
        }
      }

      TestViewModel_Impl root = TestViewModel.CreateTestViewModel(space, john).Root;
      Console.WriteLine("TestViewModel: {0}, {1}, home {2}, {3} owned buildings", root.FirstName, root.FullName, root.Home.AsString, root.OwnedBuildings.Count);
      root.FirstName = "Jim";
      DisplayQueue.DisplayAll();
      Console.WriteLine("FirstName set through the view model: the person is {0}", john.FullName);

      Console.WriteLine("LINQ: " + string.Join(", ", from b in space.MemQuery<Building>()
                                                     where b.Address.SqlLike("EasyStreet%") && b.Residents.Count == 0
                                                     orderby b.Address descending
                                                     select b.Address));

      Eco.ViewModel.Runtime.ViewModel vm = root.VMClassDescriptor.ViewModelClass.ViewModel;
      vm.RootViewModelClass.FunctionToFindCurrent = c => other.AsIObject();
      vm.ExecuteAction("TestViewModel", "AddownedBuilding");
      Console.WriteLine("Action AddownedBuilding on {0}: {1} is owned by {2}", other.FullName, john.Home.Address, john.Home.Owner.FullName);

      if (space.PersistenceMapper != null)
      {
        IObjectList dirty = space.DirtyList.AllDirtyObjects();
        space.Persistence.UpdateDatabaseWithList(dirty);
        Console.WriteLine("Saved {0} objects", dirty.Count);
      }
      else
        space.AllowDeactivateDirty = true; // in memory: nothing to save the objects to
      space.Active = false;
      return result;
    }

    static string Show(IElement element)
    {
      IElementCollection list = element as IElementCollection;
      if (list == null)
        return Convert.ToString(element.AsObject);
      return "{" + string.Join(", ", list.Cast<IElement>().Select(Show)) + "}";
    }
  }
}
