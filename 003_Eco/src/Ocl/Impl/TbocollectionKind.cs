/*
 * Distinguishes the set, bag and sequence collection kinds used by the Ocl implementation.
 */
namespace Eco.Ocl.Impl
{
  public enum TBOCollectionKind
  {
    OclSet,
    OclBag, 
    OclSequence
  }
}
