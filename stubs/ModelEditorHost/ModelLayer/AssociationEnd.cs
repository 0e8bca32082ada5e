// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "7550ab4d-1c41-4fab-a6f7-cca5bd933272")]
  public class AssociationEnd : ModelElement
  {
    public AssociationEnd(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public AssociationEnd(IContent content) : base(content) { }

    /// <summary>The multiplicity as text, e.g. "0..*".</summary>
    [UmlElement(Id = "0b4c1ff8-a4dd-4951-946a-576dd8c69030", Index = 4)]
    public string Multiplicity { get { return Get<string>(4); } set { Set(4, value); } }

    [UmlElement("AssociationEnd", Id = "ff2d2c2a-a4b1-4ecb-a498-5da667bf1c6e", Index = 5), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.ClassAssociationEnd), Index = 1)]
    public Class Participant { get { return Get<Class>(5); } set { Set(5, value); } }

    /// <summary>The far end of the association; each end of an association points at the other.</summary>
    [UmlElement("AssociationEnd", Id = "c0ac16af-effc-490e-8413-93eec797ff8e", Index = 6), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.AssociationEndOtherEnd), Index = 0)]
    public AssociationEnd OtherEnd { get { return Get<AssociationEnd>(6); } set { Set(6, value); } }

    /// <summary>The end's name, or its participant's name when the end has none.</summary>
    public string EffectiveName { get { return string.IsNullOrEmpty(Name) && Participant != null ? Participant.Name : Name; } }
  }
}
