namespace Eco.UmlRt
{
  /// <summary>
  /// How the objects of a link are fetched: only when the link is followed, or together with the
  /// link.
  /// </summary>
  public enum LinkFetchStrategy
  {
    SelectWhenLink,
    Complete
  }
}
