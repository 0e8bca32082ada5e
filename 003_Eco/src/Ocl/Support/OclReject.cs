namespace Eco.Ocl.Support
{
  /// <summary>
  /// The iterator 'reject(x | condition)': the elements for which the condition is not true, in
  /// their order.
  /// </summary>
  public class OclReject : OclIteratorOperation
  {
    /// <summary>
    /// Initialize the iterator's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InitIterator("reject", Support.BooleanType, OclResultTypeDeduceMethod.TypeOfFirstArg);
    }
  }
}
