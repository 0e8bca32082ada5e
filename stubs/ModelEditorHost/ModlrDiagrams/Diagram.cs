// A stand-in for the model editor that hosts the documentation plug-in (002): one of its diagram
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace ModlrDiagrams
{
  /// <summary>A class diagram.</summary>
  [UmlElement(Id = "f505af34-c656-4f06-bc9f-d021268c2a8d")]
  public class Diagram : AbstractDiagram
  {
    public Diagram(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Diagram(IContent content) : base(content) { }

    [UmlElement("AssociationEnd", Id = "0e1c7f6c-1492-4415-a0b9-321c126fb202", Index = 2), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(DiagramsPackage.DiagramPlacedClass), Index = 0)]
    public IEcoList<PlacedClass> PlacedClass { get { return Get<IEcoList<PlacedClass>>(2); } }
  }
}
