namespace Eco.Ocl.Support
{
  /// <summary>
  /// The iterator 'orderBy(x | key)': the elements ordered by the key, ascending, null keys first;
  /// elements of equal keys keep their order.
  /// </summary>
  public class OclOrderBy : OclIteratorOperation
  {
    /// <summary>
    /// Initialize the iterator's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InitIterator("orderBy", Support.AnyType, OclResultTypeDeduceMethod.TypeOfFirstArg);
    }
  }
}
