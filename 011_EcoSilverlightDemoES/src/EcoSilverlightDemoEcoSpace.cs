/*
 * Defines the application's object space: it builds one type system service shared by all
 * instances on first request, turns on a link operation cache when constructed, and writes every
 * dirty object to persistence when UpdateDatabase is called.
 */
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.Services;
namespace EcoSilverlightDemo_ES
{
///<summary> This is the central component of EcoSpace EcoSilverlightDemoEcoSpace.</summary>
[global::Eco.UmlCodeAttributes.EcoSpace()]
public class EcoSilverlightDemoEcoSpace: global::Eco.Handles.DefaultEcoSpace
{
  private static global::Eco.Services.ITypeSystemService c_TypeSystemProvider;

  protected global::Package1.Package1Package IncludeEcoPackage_Package1_Package1Package;

  public EcoSilverlightDemoEcoSpace() : 
      base()
  {
    InitializeComponent();
    // The cache is built over FrontsidePolicy and kept only in a local variable.
    LinkOperationCache TempLinkOperationCache = new LinkOperationCache(this.FrontsidePolicy);
    TempLinkOperationCache.Enabled = true;
  }

  public static ITypeSystemService GetTypeSystemService()
  {
    if ((c_TypeSystemProvider == null))
    {
      lock (typeof(EcoSilverlightDemoEcoSpace))
      {
        // Second check inside the lock stops two threads that both passed the outer check from
        // building the service twice.
        if ((c_TypeSystemProvider == null))
        {
          c_TypeSystemProvider = global::Eco.Handles.DefaultEcoSpace.MakeTypeService(typeof(EcoSilverlightDemoEcoSpace));
        }
      }
    }
    return c_TypeSystemProvider;
  }

  protected override global::Eco.Services.ITypeSystemService GetTypeSystemProvider()
  {
    return EcoSilverlightDemoEcoSpace.GetTypeSystemService();
  }

  public void UpdateDatabase()
  {
    // Without persistence or a dirty list, nothing is written.
    if (((Persistence != null) 
                && (DirtyList != null)))
    {
      Persistence.UpdateDatabaseWithList(DirtyList.AllDirtyObjects());
    }
  }

  private void InitializeComponent()
  {
  }
}
}
