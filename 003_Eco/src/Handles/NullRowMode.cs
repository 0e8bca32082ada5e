namespace Eco.Handles
{
  /// <summary>
  /// Where a null row is placed in a list: nowhere, first, last, or only when the list is empty;
  /// NotPresent never shows one, not even for a missing element.
  /// </summary>
  public enum NullRowMode
  {
    None,
    First,
    Last,
    IfEmpty,
    NotPresent
  }
}
