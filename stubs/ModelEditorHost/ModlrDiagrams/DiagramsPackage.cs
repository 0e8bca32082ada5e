// A stand-in for the model editor that hosts the documentation plug-in (002): the package of its
// diagram classes and their associations.
using Eco.UmlCodeAttributes;

namespace ModlrDiagrams
{
  [UmlElement("Package", Id = "fa70784a-0032-4348-a677-0b0b76919a1b"), UmlTaggedValue("Eco.ModeledName", "Diagrams")]
  [UmlMetaAttribute("ownedElement", typeof(AbstractDiagram))]
  [UmlMetaAttribute("ownedElement", typeof(Diagram))]
  [UmlMetaAttribute("ownedElement", typeof(PlacedClass))]
  [UmlMetaAttribute("ownedElement", typeof(AttributeStateDiagram))]
  [UmlMetaAttribute("ownedElement", typeof(PlacedState))]
  [UmlMetaAttribute("ownedElement", typeof(VACDiagram))]
  [UmlMetaAttribute("ownedElement", typeof(VACDefinition))]
  [UmlMetaAttribute("ownedElement", typeof(VACStep))]
  public abstract class DiagramsPackage
  {
    [UmlElement("Association", Id = "8e293990-603f-44e2-89d0-bbe3fcf76357")] public class DiagramPlacedClass { }
    [UmlElement("Association", Id = "0b88ed7d-d09a-4ce7-8987-07b89ad27cb2")] public class AttributeStateDiagramAttribute { }
    [UmlElement("Association", Id = "31b8f398-227f-40c8-91f0-8fbebee92e8c")] public class AttributeStateDiagramPlacedState { }
    [UmlElement("Association", Id = "348d6196-203a-4b70-bf5d-a6e30d84f695")] public class PlacedStateVertex { }
    [UmlElement("Association", Id = "f88da88a-4bea-4fa4-accb-63cd8261e4c0")] public class VACDefinitionVACSteps { }
    [UmlElement("Association", Id = "38fe8867-1c31-4501-b327-9da5825d492f")] public class VACDefinitionUsedInVACSteps { }
  }
}
