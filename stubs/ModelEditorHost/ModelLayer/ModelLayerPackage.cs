// A stand-in for the model editor that hosts the documentation plug-in (002): the package of its
// model-layer classes and their associations.
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  [UmlElement("Package", Id = "617c7a4c-d8ec-40c1-85ef-954d9677ea31"), UmlTaggedValue("Eco.ModeledName", "ModelLayer")]
  [UmlMetaAttribute("ownedElement", typeof(ModelElement))]
  [UmlMetaAttribute("ownedElement", typeof(TaggedValue))]
  [UmlMetaAttribute("ownedElement", typeof(Package))]
  [UmlMetaAttribute("ownedElement", typeof(Class))]
  [UmlMetaAttribute("ownedElement", typeof(Feature))]
  [UmlMetaAttribute("ownedElement", typeof(Attribute))]
  [UmlMetaAttribute("ownedElement", typeof(Method))]
  [UmlMetaAttribute("ownedElement", typeof(AssociationEnd))]
  [UmlMetaAttribute("ownedElement", typeof(StateMachine))]
  [UmlMetaAttribute("ownedElement", typeof(Region))]
  [UmlMetaAttribute("ownedElement", typeof(Vertex))]
  [UmlMetaAttribute("ownedElement", typeof(Transition))]
  public abstract class ModelLayerPackage
  {
    [UmlElement("Association", Id = "bb42780d-9f33-4020-9881-13492c754a76")] public class ModelElementTaggedValue { }
    [UmlElement("Association", Id = "d6b57000-0d05-435b-8802-82daaeb8e109")] public class PackageOwnedElement { }
    [UmlElement("Association", Id = "f31fc7fb-652f-4d66-b8a5-a4ff28f6198d")] public class ClassFeature { }
    [UmlElement("Association", Id = "df12c2f2-7bf1-4bd8-9b82-7cd18d76dc76")] public class ClassAssociationEnd { }
    [UmlElement("Association", Id = "cac8252b-41a1-4bce-ab4e-2c28f0e90985")] public class AssociationEndOtherEnd { }
    [UmlElement("Association", Id = "2a419b34-9570-49bb-a8be-7f4e454989fe")] public class StateMachineRegion { }
    [UmlElement("Association", Id = "ad06b741-74e0-4951-a030-7a2694facd14")] public class AttributeStateAttributeFor { }
    [UmlElement("Association", Id = "7d87de37-31af-438f-9822-0cec389cf799")] public class VertexContainer { }
    [UmlElement("Association", Id = "966b6c31-f020-419e-8ee3-3cd72642b714")] public class VertexOutgoing { }
    [UmlElement("Association", Id = "2bf24f3f-9097-4705-8c11-f9ea0c82500c")] public class TransitionTarget { }
  }
}
