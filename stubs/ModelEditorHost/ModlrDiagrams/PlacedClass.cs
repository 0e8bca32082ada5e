// A stand-in for the model editor that hosts the documentation plug-in (002): one of its diagram
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ModlrExtendedModelLayer;

namespace ModlrDiagrams
{
  /// <summary>A class as placed on a class diagram.</summary>
  [UmlElement(Id = "9194f0b1-2561-4b7d-b471-3deb2918ec64")]
  public class PlacedClass : ModelLayerObject
  {
    public PlacedClass(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public PlacedClass(IContent content) : base(content) { }

    [UmlElement(Id = "c8576144-b6ff-48c9-8313-2714591f07c6", Index = 0)]
    public string LastKnownName { get { return Get<string>(0); } set { Set(0, value); } }

    [UmlElement("AssociationEnd", Id = "90b03bb7-c428-4c48-b40e-d9fc651d17af", Index = 1), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(DiagramsPackage.DiagramPlacedClass), Index = 1)]
    public Diagram Diagram { get { return Get<Diagram>(1); } set { Set(1, value); } }
  }
}
