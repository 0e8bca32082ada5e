namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the extension of a region. All its properties moved to <see cref="IRegion"/>.
  /// </summary>
  public interface IEcoRegion
  {
  }
}
