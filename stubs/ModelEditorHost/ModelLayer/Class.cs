// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "99baeafe-3bf5-43ee-b2ce-8729c472a6d4")]
  public class Class : ModelElement
  {
    public Class(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Class(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "0512f1b7-92c4-49bf-b3f5-eb8433b54652", Index = 4), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ModelLayerPackage.ClassFeature), Index = 0)]
    public IEcoList<Feature> Feature { get { return Get<IEcoList<Feature>>(4); } }

    /// <summary>The ends whose participant this class is.</summary>
    [UmlElement("AssociationEnd", Id = "0b374cce-413e-44fa-bdbf-972c3b0caf33", Index = 5), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ModelLayerPackage.ClassAssociationEnd), Index = 0)]
    public IEcoList<AssociationEnd> AssociationEnd { get { return Get<IEcoList<AssociationEnd>>(5); } }
  }
}
