namespace Eco.Handles
{
  /// <summary>
  /// Where a null row is placed in a list: nowhere, first, last, or only when the list is empty.
  /// </summary>
  public enum NullRowMode
  {
    None,
    First,
    Last,
    IfEmpty
  }
}
