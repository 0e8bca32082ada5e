// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "66086d3f-b8a3-4e20-ba0c-73b6a4fb0167")]
  public class Region : ModelElement
  {
    public Region(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Region(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "80c08c4a-7fdd-4d86-bba7-813678817c03", Index = 4), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.StateMachineRegion), Index = 1)]
    public StateMachine StateMachine { get { return Get<StateMachine>(4); } set { Set(4, value); } }

    [UmlElement("AssociationEnd", Id = "0dc42b83-7c6b-45c1-a1a5-3081f52587b2", Index = 5), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.AttributeStateAttributeFor), Index = 1), UmlTaggedValue("Eco.Embed", "False")]
    public Attribute StateAttribute { get { return Get<Attribute>(5); } set { Set(5, value); } }
  }
}
