namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the visibility of a feature.
  /// </summary>
  public enum VisibilityKind
  {
    /// <summary>
    /// Visible to all.
    /// </summary>
    VISIBILITY_PUBLIC,

    /// <summary>
    /// Visible to the class and its subclasses.
    /// </summary>
    VISIBILITY_PROTECTED,

    /// <summary>
    /// Visible to the class and its subclasses.
    /// </summary>
    Protected = VISIBILITY_PROTECTED,

    /// <summary>
    /// Visible to the class and its subclasses.
    /// </summary>
    ProtectedLiteral = VISIBILITY_PROTECTED,

    /// <summary>
    /// Visible to the class only.
    /// </summary>
    VISIBILITY_PRIVATE,

    /// <summary>
    /// Visible to the class only.
    /// </summary>
    Private = VISIBILITY_PRIVATE,

    /// <summary>
    /// Visible to the class only.
    /// </summary>
    PrivateLiteral = VISIBILITY_PRIVATE
  }
}
