// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "beeb7b7d-da62-48e3-b33e-c1722a5862a8")]
  public class Transition : ModelElement
  {
    public Transition(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Transition(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "e888d39e-a07f-4a19-80f6-356e564398e4", Index = 4), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.VertexOutgoing), Index = 1)]
    public Vertex Source { get { return Get<Vertex>(4); } set { Set(4, value); } }

    [UmlElement("AssociationEnd", Id = "fbb03909-a10a-4d5f-9c92-9acec3589fe2", Index = 5), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.TransitionTarget), Index = 0)]
    public Vertex Target { get { return Get<Vertex>(5); } set { Set(5, value); } }
  }
}
