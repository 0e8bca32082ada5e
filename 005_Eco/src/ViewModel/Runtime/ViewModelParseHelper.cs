/*
 * Reads tagged values from an XML view-model definition. The element's TaggedValue child holds
 * TaggedValue entries, and each entry's Tag and Value attributes are stored in the returned
 * collection.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Linq;
using Eco.UmlRt.Impl;


namespace Eco.ViewModel.Runtime
{
   public class ViewModelParseHelper
   {
      public static TaggedValueCollection TaggedValueParse(System.Xml.Linq.XElement el)
      {
         TaggedValueCollection retCol = new TaggedValueCollection();

         XElement xTaggedValues = el.Element("TaggedValue");
         // With no TaggedValue child, an empty collection is returned.
         if (xTaggedValues != null)
         {
            foreach (XElement x in xTaggedValues.Elements("TaggedValue"))
            {
               retCol.SetValue(x.Attribute("Tag").Value, x.Attribute("Value").Value);
            }
         }
         return retCol;
      }
   }
}
