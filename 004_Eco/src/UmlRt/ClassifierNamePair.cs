namespace Eco.UmlRt
{
  /// <summary>
  /// Holds a classifier together with a name.
  /// </summary>
  public struct ClassifierNamePair
  {
    /// <summary>
    /// The classifier.
    /// </summary>
    public IClassifier Classifier;

    /// <summary>
    /// The name.
    /// </summary>
    public string Name;
  }
}
