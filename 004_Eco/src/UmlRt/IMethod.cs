namespace Eco.UmlRt
{
  using System.Collections.Generic;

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

    /// <summary>
    /// Whether every parameter type and the return type are types of the model, so that the
    /// method can be called from OCL.
    /// </summary>
    bool IsEcoCallable { get; }

    /// <summary>
    /// The other methods with the same name.
    /// </summary>
    IEnumerable<IMethod> Overloads { get; }

    /// <summary>
    /// The triggers of the owner's state machine that call this method.
    /// </summary>
    IEnumerable<ITrigger> Triggers { get; }
  }
}
