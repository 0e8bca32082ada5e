using System;
using System.Xml.Serialization;
using System.Xml.Linq;
using Eco.UmlRt.Impl;


namespace Eco.ViewModel.Runtime
{
   public class ViewModelParseHelper
   {
      /// <summary>
      /// Reads a TaggedValue child and collects its TaggedValue children as tag/value pairs.
      /// Without that child the collection is empty. A missing Tag or Value attribute throws.
      /// </summary>
      public static TaggedValueCollectionImpl TaggedValueParse(System.Xml.Linq.XElement el)
      {
         TaggedValueCollectionImpl retCol = new TaggedValueCollectionImpl();

         XElement xTaggedValues = el.Element("TaggedValue");
         if (xTaggedValues != null)
         {
            foreach (XElement x in xTaggedValues.Elements("TaggedValue"))
            {
               retCol.Add(x.Attribute("Tag").Value, x.Attribute("Value").Value);
            }
         }
         return retCol;
      }
   }
}
