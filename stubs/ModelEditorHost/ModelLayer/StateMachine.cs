// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ModlrDiagrams;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "da44cf78-7c0c-4544-b483-7579b7f309ad")]
  public class StateMachine : ModelElement
  {
    public StateMachine(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public StateMachine(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "babdc36d-4f82-469f-ad6c-00d7991a04c7", Index = 4), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ModelLayerPackage.StateMachineRegion), Index = 0)]
    public IEcoList<Region> Region { get { return Get<IEcoList<Region>>(4); } }

    /// <summary>The state diagram of the attribute that one of this machine's regions holds the states of, or null.</summary>
    public AttributeStateDiagram GetAttributeStateDiagram()
    {
      foreach (Region r in Region)
        if (r.StateAttribute != null && r.StateAttribute.StateDiagram != null)
          return r.StateAttribute.StateDiagram;
      return null;
    }
  }
}
