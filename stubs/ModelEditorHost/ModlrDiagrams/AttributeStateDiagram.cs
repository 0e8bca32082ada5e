// A stand-in for the model editor that hosts the documentation plug-in (002): one of its diagram
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using Eco.ModelLayer;

namespace ModlrDiagrams
{
  /// <summary>The state diagram of a state attribute.</summary>
  [UmlElement(Id = "550a59cf-3312-483e-ad1b-5c002e9150da")]
  public class AttributeStateDiagram : AbstractDiagram
  {
    public AttributeStateDiagram(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public AttributeStateDiagram(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "4f642074-2cc5-42c6-824a-d63a26860236", Index = 2), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(DiagramsPackage.AttributeStateDiagramAttribute), Index = 0)]
    public Attribute Attribute { get { return Get<Attribute>(2); } set { Set(2, value); } }

    [UmlElement("AssociationEnd", Id = "e08c55fd-f18f-41b5-906e-1ef7bcb14438", Index = 3), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(DiagramsPackage.AttributeStateDiagramPlacedState), Index = 0)]
    public IEcoList<PlacedState> PlacedState { get { return Get<IEcoList<PlacedState>>(3); } }
  }
}
