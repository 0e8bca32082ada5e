namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a tuple type: named parts, each of a classifier.
  /// </summary>
  public interface ITupleType : IFeaturedType
  {
  }
}
