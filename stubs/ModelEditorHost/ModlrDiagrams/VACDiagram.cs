// A stand-in for the model editor that hosts the documentation plug-in (002): one of its diagram
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace ModlrDiagrams
{
  /// <summary>A diagram of view-action definitions.</summary>
  [UmlElement(Id = "350ad93e-1c8e-4fd9-80d7-2945e7fb72c5")]
  public class VACDiagram : AbstractDiagram
  {
    public VACDiagram(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public VACDiagram(IContent content) : base(content) { }
  }
}
