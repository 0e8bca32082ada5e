// A stand-in for the model editor that hosts the documentation plug-in (002): one of its diagram
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using Eco.ModelLayer;
using ModlrExtendedModelLayer;

namespace ModlrDiagrams
{
  /// <summary>A state as placed on a state diagram.</summary>
  [UmlElement(Id = "c8a498e2-6e0f-472c-8d3e-b9e74fdc7363")]
  public class PlacedState : ModelLayerObject
  {
    public PlacedState(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public PlacedState(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "0bec439e-220b-41b9-b739-be8bb999c6dc", Index = 0), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(DiagramsPackage.PlacedStateVertex), Index = 0)]
    public Vertex Vertex { get { return Get<Vertex>(0); } set { Set(0, value); } }

    [UmlElement("AssociationEnd", Id = "f07c2a63-6007-4e46-bfe6-3e07316832df", Index = 1), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(DiagramsPackage.AttributeStateDiagramPlacedState), Index = 1)]
    public AttributeStateDiagram Diagram { get { return Get<AttributeStateDiagram>(1); } set { Set(1, value); } }
  }
}
