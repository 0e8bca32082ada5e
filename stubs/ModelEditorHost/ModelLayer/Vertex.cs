// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "5df490cf-abf2-4803-8426-cdf01e86b785")]
  public class Vertex : ModelElement
  {
    public Vertex(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Vertex(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "ad729196-216f-4469-8a93-f9c5cf1356f9", Index = 4), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.VertexContainer), Index = 0)]
    public Region Container { get { return Get<Region>(4); } set { Set(4, value); } }

    [UmlElement("AssociationEnd", Id = "d5a40cec-62fb-4342-986f-aee13f3b66d0", Index = 5), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ModelLayerPackage.VertexOutgoing), Index = 0)]
    public IEcoList<Transition> Outgoing { get { return Get<IEcoList<Transition>>(5); } }

    public string PresentationString { get { return Name; } }

    public override ModelElement GetOwner() { return Container; }
  }
}
