namespace Eco.UmlRt
{
  /// <summary>
  /// Defines whether the links of an association end can be changed.
  /// </summary>
  public enum ChangeableKind
  {
    /// <summary>
    /// Links can be added and removed.
    /// </summary>
    Changeable,

    /// <summary>
    /// Links cannot be changed once the object is created.
    /// </summary>
    Frozen,

    /// <summary>
    /// Links can be added but not removed.
    /// </summary>
    AddOnly
  }
}
