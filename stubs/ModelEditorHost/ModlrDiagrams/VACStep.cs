// A stand-in for the model editor that hosts the documentation plug-in (002): one of its diagram
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using Eco.ModelLayer;

namespace ModlrDiagrams
{
  [UmlElement(Id = "80757b50-0635-4461-9eb4-eda6d128590a")]
  public class VACStep : ModelElement
  {
    public VACStep(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public VACStep(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "f71a5084-b832-4918-8182-81f55430768a", Index = 4), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(DiagramsPackage.VACDefinitionVACSteps), Index = 1)]
    public VACDefinition Definition { get { return Get<VACDefinition>(4); } set { Set(4, value); } }

    /// <summary>The definition this step brings up.</summary>
    [UmlElement("AssociationEnd", Id = "d5f12c03-2b02-4ed2-b6e5-b7ac0592c6e1", Index = 5), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(DiagramsPackage.VACDefinitionUsedInVACSteps), Index = 1)]
    public VACDefinition UsesVACDefinition { get { return Get<VACDefinition>(5); } set { Set(5, value); } }
  }
}
