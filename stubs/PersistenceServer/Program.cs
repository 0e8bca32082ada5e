// A stand-in for the persistence server that is not in the project: a console program that serves
// IPersistenceMapperWCF with WCF (ServiceHost, BasicHttpBinding) at http://localhost:<port>/PMP, over
// the Firebird mapper on the database that ECO_FIREBIRD_CONNECTION names, mapped with the type system
// of the EcoSpace type given on the command line.
using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using Eco.Handles;
using Eco.Persistence;
using Eco.Services;
using Eco.Wcf.Common;
using FirebirdSql.Data.FirebirdClient;

namespace PersistenceServer
{
  public static class Program
  {
    public static int Main(string[] args)
    {
      if (args.Length != 3)
      {
        Console.Error.WriteLine("usage: PersistenceServer <port> <EcoSpace assembly path> <EcoSpace type name>");
        return 2;
      }
      ITypeSystemService typeSystem = DefaultEcoSpace.MakeTypeService(Assembly.LoadFrom(args[1]).GetType(args[2], true));
      PersistenceMapperFirebird mapper = new PersistenceMapperFirebird();
      mapper.InitializeSqlDatabaseConfig();
      mapper.Connection = new FbConnection(Environment.GetEnvironmentVariable("ECO_FIREBIRD_CONNECTION"));
      SyncingPersistenceService service = new SyncingPersistenceService(mapper.GetPersistenceMapper(typeSystem), typeSystem.TypeSystem);

      ServiceHost host = new ServiceHost(service, new Uri("http://localhost:" + int.Parse(args[0]) + "/PMP"));
      host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
      ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IPersistenceMapperWCF), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "");
      EcoWCFPMapperSerializerOperationBehaviour.SetDataContractSerializerBehavior(endpoint.Contract);
      host.Open();
      Console.WriteLine("listening on " + endpoint.Address);
      Thread.Sleep(Timeout.Infinite);
      return 0;
    }
  }
}
