namespace Eco.Ocl.Support
{
  /// <summary>
  /// The iterator 'orderDescending(x | key)': the elements ordered by the key, descending; elements
  /// of equal keys keep their order.
  /// </summary>
  public class OclOrderDescending : OclIteratorOperation
  {
    /// <summary>
    /// Initialize the iterator's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InitIterator("orderDescending", Support.AnyType, OclResultTypeDeduceMethod.TypeOfFirstArg);
    }
  }
}
