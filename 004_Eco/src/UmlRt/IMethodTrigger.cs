namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a trigger that is attached to a method.
  /// </summary>
  public interface IMethodTrigger : ITrigger
  {
    /// <summary>
    /// Gets the method attached to the trigger
    /// </summary>
    /// <value>The attached method.</value>
    IMethod Method { get; }
  }
}
