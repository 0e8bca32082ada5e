namespace Eco.Ocl.Support
{
  /// <summary>
  /// An enumeration literal written #Name whose enumeration is not known yet.
  /// </summary>
  public interface IOclNamedEnumLiteral : IOclValue
  {
    /// <summary>
    /// The literal's name, without the #.
    /// </summary>
    string Name { get; }
  }
}
