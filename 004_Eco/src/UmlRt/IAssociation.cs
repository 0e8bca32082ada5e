namespace Eco.UmlRt
{
  using System.Runtime.CompilerServices;

  /// <summary>
  /// Defines an association between two classes.
  /// </summary>
  public interface IAssociation : IModelElement
  {
    /// <summary>
    /// Gets the end at the specified index, 0 or 1.
    /// </summary>
    [IndexerName("GetByIndex")]
    IAssociationEnd this[int index] { get; }

    /// <summary>
    /// Gets the association (link) class, or null.
    /// </summary>
    IClass AssociationClass { get; }

    /// <summary>
    /// Determines whether the association is derived.
    /// </summary>
    bool IsDerived { get; }
  }
}
