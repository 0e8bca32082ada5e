namespace Eco.Persistence {
  /// <summary>
  /// Marks a persistence mapper component that a designer may hook up to an EcoSpace by itself.
  /// </summary>
  public interface IAutoHookable {
  }
}
