namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the direction of a parameter.
  /// </summary>
  public enum ParameterDirectionKind
  {
    /// <summary>
    /// The value is passed in.
    /// </summary>
    PDK_IN,

    /// <summary>
    /// The value is passed out.
    /// </summary>
    PDK_OUT
  }
}
