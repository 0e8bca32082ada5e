// A stand-in for the model editor that hosts the documentation plug-in (002): one of its model-layer
// classes, an Eco model class whose objects live in the EcoSpace that the host gives out.
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  [UmlElement(Id = "6101bbc7-e99f-4633-ad22-3d093e41eb2c")]
  public class Method : Feature
  {
    public Method(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Method(IContent content) : base(content) { }

    /// <summary>The parameter list as the editor shows it, e.g. "amount: Integer".</summary>
    [UmlElement(Id = "766f7804-f882-43ee-8ff4-52fcb53db1b9", Index = 5)]
    public string Parameters { get { return Get<string>(5); } set { Set(5, value); } }

    [UmlElement(Id = "ecdde551-45f9-4453-a219-e0ac3472b1f7", Index = 6)]
    public string ReturnType { get { return Get<string>(6); } set { Set(6, value); } }
  }
}
