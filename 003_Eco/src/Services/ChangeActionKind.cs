namespace Eco.Services
{
  /// <summary>
  /// How IChange.Apply takes a change.
  /// </summary>
  public enum ChangeActionKind
  {
    /// <summary>
    /// Nothing is done and the change stays pending.
    /// </summary>
    Remove,
    /// <summary>
    /// The change is dropped without touching the cache.
    /// </summary>
    Ignore,
    /// <summary>
    /// The cached value is marked invalid, so it is read again when next used.
    /// </summary>
    RemoteChange,
    /// <summary>
    /// The storage's value replaces the cached one, local modifications included.
    /// </summary>
    KeepRemote,
    /// <summary>
    /// The local modification is kept and the storage's value becomes its fetched value, so
    /// that the next save overwrites it.
    /// </summary>
    KeepLocal,
    /// <summary>
    /// The change is dropped if the storage's value equals the fetched one (a change that did
    /// not change anything).
    /// </summary>
    Test
  }
}
