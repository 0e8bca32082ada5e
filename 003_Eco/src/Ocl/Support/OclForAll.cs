namespace Eco.Ocl.Support
{
  /// <summary>
  /// The iterator 'forAll(x | condition)': whether the condition is true for every element (true
  /// for an empty collection).
  /// </summary>
  public class OclForAll : OclIteratorOperation
  {
    /// <summary>
    /// Initialize the iterator's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InitIterator("forAll", Support.BooleanType, Support.BooleanType);
    }
  }
}
