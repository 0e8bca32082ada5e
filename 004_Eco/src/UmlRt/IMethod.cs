namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a method of a class.
  /// </summary>
  public interface IMethod : IFeature
  {
    /// <summary>
    /// Gets the parameters.
    /// </summary>
    IParameterCollection Parameters { get; }

    /// <summary>
    /// Gets the return type, or null for a method that returns nothing.
    /// </summary>
    IClassifier ReturnType { get; }

    /// <summary>
    /// Determines whether the method has no side effects.
    /// </summary>
    bool IsQuery { get; }

    /// <summary>
    /// Determines whether the method triggers a state machine transition.
    /// </summary>
    bool IsTrigger { get; }

    /// <summary>
    /// Gets the precondition expression, or null.
    /// </summary>
    IActivity Precondition { get; }
  }
}
