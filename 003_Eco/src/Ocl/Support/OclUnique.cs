namespace Eco.Ocl.Support
{
  /// <summary>
  /// The iterator 'unique(x | expression)': whether the expression gives a different value for
  /// every element.
  /// </summary>
  public class OclUnique : OclIteratorOperation
  {
    /// <summary>
    /// Initialize the iterator's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InitIterator("unique", Support.AnyType, Support.BooleanType);
    }
  }
}
