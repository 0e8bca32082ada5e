namespace Eco.UmlRt
{
  using System.Collections;
  using System.Runtime.CompilerServices;

  #region IRegionCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IRegion objects.
  /// </summary>
  public interface IRegionCollection : ICollection
  {
    /// <summary>
    /// Gets the IRegion with a specificed name.
    /// </summary>
    IRegion GetItemByName(string name);

    /// <summary>
    /// Gets the IRegion at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IRegion this[int index] { get; }
  }
  #endregion

  #region IStateCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IState objects.
  /// </summary>
  public interface IStateCollection : ICollection
  {
    /// <summary>
    /// Gets the IState at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IState this[int index] { get; }

    /// <summary>
    /// Determines whether the collection contains the specified state.
    /// </summary>
    bool Contains(IState value);
  }
  #endregion

  #region IStateNamedCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IState objects that can be looked up by name.
  /// </summary>
  public interface IStateNamedCollection : IStateCollection
  {
    /// <summary>
    /// Gets the IState with a specificed name.
    /// </summary>
    IState GetItemByName(string name);
  }
  #endregion

  #region ITransitionCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of ITransition objects.
  /// </summary>
  public interface ITransitionCollection : ICollection
  {
    /// <summary>
    /// Gets the ITransition at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    ITransition this[int index] { get; }
  }
  #endregion

  #region ITriggerCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of ITrigger objects.
  /// </summary>
  public interface ITriggerCollection : ICollection
  {
    /// <summary>
    /// Gets the ITrigger at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    ITrigger this[int index] { get; }

    /// <summary>
    /// Determines whether the collection contains the specified trigger.
    /// </summary>
    bool Contains(ITrigger value);
  }
  #endregion

  #region IVertexCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IVertex objects.
  /// </summary>
  public interface IVertexCollection : ICollection
  {
    /// <summary>
    /// Gets the IVertex with a specificed name.
    /// </summary>
    IVertex GetItemByName(string name);

    /// <summary>
    /// Gets the IVertex at the specified index.
    /// </summary>
    [IndexerName("GetByIndex")]
    IVertex this[int index] { get; }
  }
  #endregion
}
