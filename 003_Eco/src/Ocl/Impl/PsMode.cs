/*
 * Chooses between working on an object list or on a single element.
 */
namespace Eco.Ocl.Impl
{
  public enum PsMode
  {
    ObjectList,
    Element
  }
}
