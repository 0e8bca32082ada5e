namespace Eco.UmlRt
{
  using System.Collections;
  using System.Runtime.CompilerServices;

  #region IAssociationCollection
  /// <summary>
  /// Defines a strongly typed IEnumerable of IAssociation objects.
  /// </summary>
  /// <see cref="IAssociation"/>
  public interface IAssociationCollection : ICollection
  {
    /// <summary>
    /// Gets the IAssociation with a specificed name.
    /// </summary>
    /// <param name="name">The desired name.</param>
    /// <returns>The IAssociation with the specified name, or null.</returns>
    /// <see cref="IAssociation"/>
    IAssociation GetItemByName(string name);

    /// <summary>
    /// Gets the IAssociation with a specificed name.
    /// </summary>
    /// <param name="index">The index</param>
    /// <value>The IAssociation at the specified index.</value>
    /// <see cref="IAssociation"/>
    [IndexerName("GetByIndex")]
    IAssociation this[int index] { get; }
  }
  #endregion
}
