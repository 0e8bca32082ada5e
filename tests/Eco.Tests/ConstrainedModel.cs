using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using Package1;

namespace Eco.Tests
{
  /// <summary>
  /// A package with one class whose model declares a constraint, for the constraint providers.
  /// </summary>
  [UmlMetaAttribute("ownedElement", typeof(Guest))]
  [UmlElement("Package", Id = "3c8e1f52-9a4d-4b7e-8d21-6f0b5a9c2e74"), UmlTaggedValue("Eco.ModeledName", "GuestPackage")]
  public abstract class GuestPackage
  {
  }

  [UmlElement(Id = "8d2b6e41-5c3f-4a90-b7e8-1f4c9d2a6b35"), UmlMetaAttribute("constraint", "Named=self.FirstName <> ''")]
  public class Guest : Person
  {
    public Guest(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Guest(IContent content) : base(content) { }
  }

  /// <summary>
  /// The demo's model and the guest package, with no persistence.
  /// </summary>
  [EcoSpace]
  public class GuestEcoSpace : DefaultEcoSpace
  {
    static ITypeSystemService c_TypeSystemProvider;

    protected Package1Package IncludeEcoPackage_Package1_Package1Package;
    protected GuestPackage IncludeEcoPackage_GuestPackage;

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      lock (typeof(GuestEcoSpace))
      {
        if (c_TypeSystemProvider == null)
          c_TypeSystemProvider = MakeTypeService(typeof(GuestEcoSpace));
      }
      return c_TypeSystemProvider;
    }
  }
}
