// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "99170b27-669e-4be2-a1b6-fb5a3c15ac76")]
  public class Package : ModelElement
  {
    public Package(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Package(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "3c698dd6-b346-4986-bc86-cc949eabffbe", Index = 4), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ModelLayerPackage.PackageOwnedElement), Index = 0)]
    public IEcoList<ModelElement> OwnedElement { get { return Get<IEcoList<ModelElement>>(4); } }
  }
}
