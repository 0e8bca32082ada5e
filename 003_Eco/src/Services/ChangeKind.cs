namespace Eco.Services
{
  /// <summary>
  /// The kinds of IChange.
  /// </summary>
  public enum ChangeKind
  {
    /// <summary>
    /// A member of an object in memory was changed.
    /// </summary>
    MemberChange,
    /// <summary>
    /// An object was created.
    /// </summary>
    ObjectCreatedChange,
    /// <summary>
    /// An object in memory was deleted.
    /// </summary>
    ObjectDeletedChange,
    /// <summary>
    /// A link was set that conflicts with a link in memory.
    /// </summary>
    Conflict,
    /// <summary>
    /// What changed is not known: everything may have.
    /// </summary>
    AllChange
  }
}
