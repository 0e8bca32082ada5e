namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a parameter of a method.
  /// </summary>
  public interface IParameter : IModelElement
  {
    /// <summary>
    /// Gets the type of the parameter.
    /// </summary>
    IClassifier Type { get; }

    /// <summary>
    /// Gets the direction of the parameter.
    /// </summary>
    ParameterDirectionKind Kind { get; }
  }
}
