// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "1ae13f2f-6419-459c-a11c-206aacf0e412")]
  public abstract class Feature : ModelElement
  {
    protected Feature(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    protected Feature(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "ad1472f2-d166-4193-b4d4-f5d5f6976b2d", Index = 4), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.ClassFeature), Index = 1)]
    public Class Owner { get { return Get<Class>(4); } set { Set(4, value); } }

    public override ModelElement GetOwner() { return Owner; }
  }
}
