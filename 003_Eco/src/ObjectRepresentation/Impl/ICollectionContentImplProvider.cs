/*
 * Supplies ElementCollectionContentImpl content for element type T through a get method and a
 * separate share method.
 */
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
  internal interface ICollectionContentImplProvider<T> where T: class, IElement
  {
    ElementCollectionContentImpl<T> GetContent();
    ElementCollectionContentImpl<T> ShareContent();
  }

}
