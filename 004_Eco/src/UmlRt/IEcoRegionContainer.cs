namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the extension of a region container. All its properties moved to
  /// <see cref="IRegionContainer"/>.
  /// </summary>
  public interface IEcoRegionContainer
  {
  }
}
