/*
 * Names the iterator kinds an Ocl operation may use, with OclNoIterator standing for none.
 */
namespace Eco.Ocl.Impl
{
  public enum TBoldOCLIteratorSpecifier
  {
    OclNoIterator, OclSelect, OclReject,
    OclCollect, OclIterate, OclExists, OclForAll, OclOrderBy,
    OclOrderDescending, OclOrderGeneric, OclUnique, OclGroupBy
  }
}
