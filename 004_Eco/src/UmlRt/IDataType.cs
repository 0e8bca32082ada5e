namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a type whose values are plain data, with no identity: a primitive or an enumeration.
  /// </summary>
  public interface IDataType : IClassifier
  {
  }
}
