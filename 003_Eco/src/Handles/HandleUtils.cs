using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Handles
{
  /// <summary>
  /// Helpers shared by handles and the lists they render.
  /// </summary>
  public static class HandleUtils
  {
    /// <summary>
    /// The type of the items: the element type of a collection type, else the type itself.
    /// </summary>
    public static IClassifier ItemType(IClassifier type)
    {
      ICollectionType collectionType = type as ICollectionType;
      return collectionType != null ? collectionType.ElementType : type;
    }

    /// <summary>
    /// The rows that show an element: one per item of a collection, else one for the element,
    /// with a null row where the mode asks for it. In design mode a single test row.
    /// </summary>
    internal static List<AbstractRenderedTuple> MakeRows(IElement element, ITupleRenderingContext context,
      NullRowMode nullRowMode, bool designMode)
    {
      List<AbstractRenderedTuple> rows = new List<AbstractRenderedTuple>();
      if (designMode)
      {
        rows.Add(new RenderedTestTuple(context, 0));
        return rows;
      }
      IElementCollection collection = element as IElementCollection;
      if (collection != null)
      {
        foreach (IElement item in collection)
          rows.Add(new RenderedTuple(item, context));
      }
      else if (element != null)
        rows.Add(new RenderedTuple(element, context));
      if (nullRowMode == NullRowMode.First || (nullRowMode == NullRowMode.IfEmpty && rows.Count == 0))
        rows.Insert(0, new RenderedTuple(null, context));
      else if (nullRowMode == NullRowMode.Last)
        rows.Add(new RenderedTuple(null, context));
      return rows;
    }
  }
}
