// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ModlrExtendedModelLayer;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "186f0cac-1131-42b5-bff7-94a250345b1b")]
  public class TaggedValue : ModelLayerObject
  {
    public TaggedValue(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public TaggedValue(IContent content) : base(content) { }

    [UmlElement(Id = "4ed068ea-a3a0-46a2-b5ea-feacf433b27e", Index = 0)]
    public string Tag { get { return Get<string>(0); } set { Set(0, value); } }

    [UmlElement(Id = "d100dd8a-08f4-42d0-9e95-87e9c2af218c", Index = 1)]
    public string Value { get { return Get<string>(1); } set { Set(1, value); } }

    [UmlElement("AssociationEnd", Id = "b76fe3db-0106-40ce-9e8f-5c6117e36e72", Index = 2), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.ModelElementTaggedValue), Index = 1)]
    public ModelElement ModelElement { get { return Get<ModelElement>(2); } set { Set(2, value); } }
  }
}
