namespace Eco.UmlRt
{
  /// <summary>
  /// Older name of the class interface, kept for existing implementations.
  /// </summary>
  public interface IEcoClass : IClass, IEcoClassifier
  {
  }
}
