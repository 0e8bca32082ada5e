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

    /// <summary>
    /// Whether the end is modeled, or was added for an association class.
    /// </summary>
    AssociationEndKind AssociationEndKind { get; }

    /// <summary>
    /// Gets how the end joins the default lock region of its owner's class (the
    /// Eco.DefaultRegionMode tagged value).
    /// </summary>
    AssociationEndDefaultRegionMode DefaultRegionMode { get; }

    /// <summary>
    /// The modeled end that this end stands for: the end itself for a modeled end, the role of
    /// an end added for an association class.
    /// </summary>
    IAssociationEnd MainAssociationEnd { get; }

    /// <summary>
    /// For a modeled end of an association with an association class: the link class's end that
    /// leads to the class this end points at; otherwise null.
    /// </summary>
    IAssociationEnd AssociationClassEndPointingHere { get; }

    /// <summary>
    /// For a modeled end of an association with an association class: the end of this end's
    /// owner that leads to the link objects; otherwise null.
    /// </summary>
    IAssociationEnd AssociationClassEndPointingAway { get; }
  }
}
