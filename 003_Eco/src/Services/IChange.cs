using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
  /// <summary>
  /// A change that another client made in the storage, as the EcoSpace learnt of it. The
  /// application sets Action to say how the change is to be taken, then calls Apply; a change that
  /// has been applied leaves the list of pending changes.
  /// </summary>
  public interface IChange
  {
    /// <summary>
    /// What kind of change this is.
    /// </summary>
    ChangeKind Kind { get; }

    /// <summary>
    /// The member or object that changed; null when there is none in memory (a created object, or
    /// a change of everything).
    /// </summary>
    IElement ChangedElement { get; }

    /// <summary>
    /// The class of the object that changed, or null.
    /// </summary>
    IClass ChangedElementType { get; }

    /// <summary>
    /// True when the local client has modified what the other client changed.
    /// </summary>
    bool IsDirectConflict { get; }

    /// <summary>
    /// How Apply takes the change; Remove (the default) leaves the change pending.
    /// </summary>
    ChangeActionKind Action { get; set; }

    /// <summary>
    /// True once Apply has dealt with the change.
    /// </summary>
    bool Applied { get; }

    /// <summary>
    /// Takes the change as Action says.
    /// </summary>
    void Apply();
  }
}
