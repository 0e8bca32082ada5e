// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using System;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ModlrExtendedModelLayer;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "cb051622-690f-4f33-bdb7-2bc268bd2e29")]
  public abstract class ModelElement : ModelLayerObject
  {
    protected ModelElement(IEcoServiceProvider serviceProvider) : base(serviceProvider) { id = Guid.NewGuid().ToString(); }
    protected ModelElement(IContent content) : base(content) { }

    [UmlElement(Id = "e56b8c37-6528-4760-81c0-155a9e91c010", Index = 0)]
    public string id { get { return Get<string>(0); } set { Set(0, value); } }

    [UmlElement(Id = "d2eda983-3cbd-4649-80aa-17d6dabd87e5", Index = 1)]
    public string Name { get { return Get<string>(1); } set { Set(1, value); } }

    [UmlElement("AssociationEnd", Id = "3c324ec4-9041-47d1-9117-9b4cdc17835c", Index = 2), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ModelLayerPackage.ModelElementTaggedValue), Index = 0)]
    public IEcoList<TaggedValue> TaggedValue { get { return Get<IEcoList<TaggedValue>>(2); } }

    [UmlElement("AssociationEnd", Id = "80e142d8-aa43-4317-9697-d369724e6c51", Index = 3), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ModelLayerPackage.PackageOwnedElement), Index = 1)]
    public Package Package_ { get { return Get<Package>(3); } set { Set(3, value); } }

    public string RuntimeName { get { return Name; } }

    /// <summary>The element that owns this one in the model: its package, unless a subclass says otherwise.</summary>
    public virtual ModelElement GetOwner() { return Package_; }

    /// <summary>The value of the tagged value with the given tag, or null when the element has none.</summary>
    public string GetTaggedValue(string tag)
    {
      foreach (TaggedValue tv in TaggedValue)
        if (tv.Tag == tag)
          return tv.Value;
      return null;
    }
  }
}
