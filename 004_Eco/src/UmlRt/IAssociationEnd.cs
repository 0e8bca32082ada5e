namespace Eco.UmlRt
{
  /// <summary>
  /// Defines an end of an association, seen as a member of the class at the other end.
  /// </summary>
  public interface IAssociationEnd : IStructuralFeature
  {
    /// <summary>
    /// Gets the association of the end.
    /// </summary>
    IAssociation Association { get; }

    /// <summary>
    /// Gets the other end of the association.
    /// </summary>
    IAssociationEnd OppositeEnd { get; }

    /// <summary>
    /// Determines whether the end can be navigated to.
    /// </summary>
    bool IsNavigable { get; }

    /// <summary>
    /// Gets the class at this end of the association, the type of the end.
    /// </summary>
    IClass Class_ { get; }

    /// <summary>
    /// Gets the ordering of a multi-valued end.
    /// </summary>
    OrderingKind Ordering { get; }

    /// <summary>
    /// Gets the aggregation of the end.
    /// </summary>
    AggregationKind Aggregation { get; }

    /// <summary>
    /// Gets the changeability of the end.
    /// </summary>
    ChangeableKind Changeability { get; }

    /// <summary>
    /// Gets the presentation of the end, falling back to its modeled name.
    /// </summary>
    string Presentation { get; }
  }
}
