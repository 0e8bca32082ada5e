// A stand-in for the model editor that hosts the documentation plug-in (002): one of its diagram
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using System;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ModlrExtendedModelLayer;

namespace ModlrDiagrams
{
  [UmlElement(Id = "4c72fa59-2888-495f-ad4a-8370393cf2f5")]
  public abstract class AbstractDiagram : ModelLayerObject
  {
    protected AbstractDiagram(IEcoServiceProvider serviceProvider) : base(serviceProvider) { Id = Guid.NewGuid().ToString(); }
    protected AbstractDiagram(IContent content) : base(content) { }

    [UmlElement(Id = "61dd74d6-a0b3-4f68-828b-ad91e4882bb4", Index = 0)]
    public string Id { get { return Get<string>(0); } set { Set(0, value); } }

    [UmlElement(Id = "2d7c43ab-3a40-4eef-95a1-a07b4458e1f0", Index = 1)]
    public string Name { get { return Get<string>(1); } set { Set(1, value); } }
  }
}
