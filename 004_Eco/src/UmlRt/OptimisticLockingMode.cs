namespace Eco.UmlRt
{
  /// <summary>
  /// Defines how update conflicts of an object are detected.
  /// </summary>
  public enum OptimisticLockingMode
  {
    /// <summary>
    /// The default mode.
    /// </summary>
    Block,

    /// <summary>
    /// The version of the object is compared with the stored one.
    /// </summary>
    Version
  }
}
