namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a conversion of a value.
  /// </summary>
  public interface ITypeConverter
  {
    /// <summary>
    /// Converts the value.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <returns>The converted value.</returns>
    object Convert(object value);
  }
}
