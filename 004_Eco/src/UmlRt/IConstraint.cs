namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a constraint of a model element.
  /// </summary>
  public interface IConstraint : IModelElement
  {
    /// <summary>
    /// Gets the OCL expression that must hold.
    /// </summary>
    IActivity Body { get; }

    /// <summary>
    /// Gets the description of the constraint.
    /// </summary>
    string Description { get; }
  }
}
