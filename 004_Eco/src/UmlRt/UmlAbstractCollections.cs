namespace Eco.UmlRt
{
  using System.Collections;
  using System.Runtime.CompilerServices;

  #region ModelElement Collections

  #region IModelElementCollection

  /// <summary>
  /// Defines a strongly typed IEnumerable of IModelElement objects.
  /// </summary>
  /// <see cref="IModelElement"/>
  public interface IModelElementCollection : ICollection
  {
    /// <summary>
    /// Gets the IModelElement with a specificed name.
    /// </summary>
    /// <param name="name">The desired name.</param>
    /// <returns>The IModelElement with the specified name, or null.</returns>
    /// <see cref="IModelElement"/>
    IModelElement GetItemByName(string name);

    /// <summary>
    /// Gets the IModelElement with a specificed name.
    /// </summary>
    /// <param name="index">The index</param>
    /// <value>The IModelElement at the specified index.</value>
    /// <see cref="IModelElement"/>
    [IndexerName("GetByIndex")]
    IModelElement this[int index] { get; }

    /// <summary>
    /// Determines whether the collection contains the specified element.
    /// </summary>
    /// <remarks>Overrides the ICollection definition</remarks>
    bool Contains(IModelElement value);
  }
  #endregion

  #endregion




  /// <summary>
  /// Defines how the region states of an association end are defaulted.
  /// </summary>
  public enum AssociationEndDefaultRegionMode
  {
    /// <summary>
    /// The default mode.
    /// </summary>
    Default,

    /// <summary>
    /// The region does not have a default state.
    /// </summary>
    None,

    /// <summary>
    /// The region is cascaded to newly instantiated objects.
    /// </summary>
    Cascade,

    /// <summary>
    /// All regions that are cascaded to from this region, will not pick
    /// their state from the cascading parent.
    /// </summary>
    IndependentCascade,

    /// <summary>
    /// The region does not have a default state, but elements must not exist
    /// outside the scope of the region object (compare with deep copy).
    /// </summary>
    Existence,

    /// <summary>
    /// The role is locked with the source object, and the object at its end joins through its
    /// existence region: the spelling of <see cref="Existence"/> that region parsing uses.
    /// </summary>
    dmAttachToSourceRegion = Existence,

    /// <summary>
    /// The object at the end joins through its default region: the spelling of
    /// <see cref="Cascade"/> that region parsing uses.
    /// </summary>
    dmSetNULL = Cascade,

    /// <summary>
    /// The object at the end joins through a region of its own, shared by the roles of that name:
    /// the spelling of <see cref="IndependentCascade"/> that region parsing uses.
    /// </summary>
    dmCascadeDependentDeleteAndAttach = IndependentCascade
  }
}
