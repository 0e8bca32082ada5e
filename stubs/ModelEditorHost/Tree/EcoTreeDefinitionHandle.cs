// A stand-in for the model editor that hosts the documentation plug-in (002): the component that holds
// a tree definition's text (see EcoTreeDefinition) and the EcoSpace type it is written for.
namespace Eco.Tree
{
  public class EcoTreeDefinitionHandle
  {
    public string Definition { get; set; }
    public string EcoSpaceTypeName { get; set; }
  }
}
