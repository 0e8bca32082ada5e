// A stand-in for the model editor that hosts the documentation plug-in (002): the EcoSpace that holds
// the edited model, its model-layer and diagram objects.
using Eco.Handles;
using Eco.Services;
using Eco.UmlCodeAttributes;

namespace ModlrExtendedModelLayer
{
  [EcoSpace]
  public class EcoModelLayerSpace_WithDiagrams : DefaultEcoSpace
  {
    static ITypeSystemService c_TypeSystemProvider;

    protected global::Eco.ModelLayer.ModelLayerPackage IncludeEcoPackage_ModelLayerPackage;
    protected global::ModlrDiagrams.DiagramsPackage IncludeEcoPackage_DiagramsPackage;

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      lock (typeof(EcoModelLayerSpace_WithDiagrams))
      {
        if (c_TypeSystemProvider == null)
          c_TypeSystemProvider = MakeTypeService(typeof(EcoModelLayerSpace_WithDiagrams));
      }
      return c_TypeSystemProvider;
    }
  }
}
