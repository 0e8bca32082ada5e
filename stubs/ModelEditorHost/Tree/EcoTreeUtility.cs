// A stand-in for the model editor that hosts the documentation plug-in (002): the callbacks that turn
// a walked tree (see EcoTreeDefinition) into XML.
using System.Xml.Linq;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Tree
{
  public static class EcoTreeUtility
  {
    /// <summary>An element named after the object's class, placed under the parent's element, so the XML nests as the tree does.</summary>
    public static object ObjectToXElementWithIndentation(IObject io, object usercontext)
    {
      XElement elem = new XElement(io.UmlClass.Name);
      ((XElement)usercontext).Add(elem);
      return elem;
    }

    /// <summary>A child element for each attribute of the object that has a value, holding the value as text.</summary>
    public static void AttributesToXElements(IObject io, object usercontext)
    {
      for (int i = 0; i < io.Properties.Count; i++)
      {
        IProperty p = io.Properties[i];
        if (p.StructuralFeature is IAttribute && p.AsObject != null)
          ((XElement)usercontext).Add(new XElement(p.StructuralFeature.Name, p.AsObject));
      }
    }
  }
}
