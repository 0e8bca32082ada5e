// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ModlrDiagrams;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "bd70cf6d-efa0-44b1-9f77-c6475e698626")]
  public class Attribute : Feature
  {
    public Attribute(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Attribute(IContent content) : base(content) { }

    [UmlElement(Id = "e6d0f4ac-d1a8-4d8b-9b6b-fa81bbfaa201", Index = 5)]
    public string Type { get { return Get<string>(5); } set { Set(5, value); } }

    /// <summary>The region of the state machine whose states this attribute holds.</summary>
    [UmlElement("AssociationEnd", Id = "727e856d-1b73-4dcc-82fc-b71bb1a4a4e1", Index = 6), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.AttributeStateAttributeFor), Index = 0)]
    public Region StateAttributeFor { get { return Get<Region>(6); } set { Set(6, value); } }

    [UmlElement("AssociationEnd", Id = "f68f2e6c-7c9c-4589-a4d2-c33f9c461024", Index = 7), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(DiagramsPackage.AttributeStateDiagramAttribute), Index = 1), UmlTaggedValue("Eco.Embed", "False")]
    public AttributeStateDiagram StateDiagram { get { return Get<AttributeStateDiagram>(7); } set { Set(7, value); } }
  }
}
