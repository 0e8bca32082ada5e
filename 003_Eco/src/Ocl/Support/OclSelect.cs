namespace Eco.Ocl.Support
{
  /// <summary>
  /// The iterator 'select(x | condition)': the elements for which the condition is true, in their
  /// order.
  /// </summary>
  public class OclSelect : OclIteratorOperation
  {
    /// <summary>
    /// Initialize the iterator's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InitIterator("select", Support.BooleanType, OclResultTypeDeduceMethod.TypeOfFirstArg);
    }
  }
}
