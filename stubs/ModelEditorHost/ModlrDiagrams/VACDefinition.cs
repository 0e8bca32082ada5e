// A stand-in for the model editor that hosts the documentation plug-in (002): one of its diagram
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using Eco.ModelLayer;

namespace ModlrDiagrams
{
  /// <summary>A view-action definition: its own steps, and the steps of other definitions that use it.</summary>
  [UmlElement(Id = "ebe5f83a-23e4-47c3-9aa8-7ddc5b162f55")]
  public class VACDefinition : ModelElement
  {
    public VACDefinition(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public VACDefinition(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "b0d358f3-6a3e-408a-a0df-5c549e198606", Index = 4), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(DiagramsPackage.VACDefinitionVACSteps), Index = 0)]
    public IEcoList<VACStep> VACSteps { get { return Get<IEcoList<VACStep>>(4); } }

    [UmlElement("AssociationEnd", Id = "b4be6ae2-15e1-4125-96b3-1c8cefd99dad", Index = 5), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(DiagramsPackage.VACDefinitionUsedInVACSteps), Index = 0)]
    public IEcoList<VACStep> UsedInVACSteps { get { return Get<IEcoList<VACStep>>(5); } }
  }
}
