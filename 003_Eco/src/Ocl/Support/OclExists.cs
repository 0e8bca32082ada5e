namespace Eco.Ocl.Support
{
  /// <summary>
  /// The iterator 'exists(x | condition)': whether the condition is true for some element (false
  /// for an empty collection).
  /// </summary>
  public class OclExists : OclIteratorOperation
  {
    /// <summary>
    /// Initialize the iterator's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InitIterator("exists", Support.BooleanType, Support.BooleanType);
    }
  }
}
