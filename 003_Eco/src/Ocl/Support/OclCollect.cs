namespace Eco.Ocl.Support
{
  /// <summary>
  /// The iterator 'collect(x | expression)': the values of the expression for each element, as a
  /// Sequence; list values are joined in element by element and null values left out. The checker
  /// also makes an implicit collect of this name.
  /// </summary>
  public class OclCollect : OclIteratorOperation
  {
    /// <summary>
    /// Initialize the iterator's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InitIterator("collect", Support.AnyType, OclResultTypeDeduceMethod.SequenceArg2);
    }
  }
}
