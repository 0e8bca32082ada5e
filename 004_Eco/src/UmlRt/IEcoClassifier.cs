namespace Eco.UmlRt
{
  /// <summary>
  /// Older name of the classifier interface, kept for existing implementations.
  /// </summary>
  public interface IEcoClassifier : IClassifier
  {
  }
}
