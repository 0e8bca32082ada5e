namespace Eco.Persistence.Configuration {
  /// <summary>
  /// The database engine that a mapper definition is for; Generic ones serve every engine.
  /// </summary>
  public enum DataBaseEngine {
    Generic,
    Firebird
  }
}
