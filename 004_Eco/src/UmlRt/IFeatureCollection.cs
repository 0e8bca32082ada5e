namespace Eco.UmlRt
{
  using System.Collections;
  using System.Runtime.CompilerServices;

  #region IFeatureCollection

  /// <summary>
  /// Defines a strongly typed IEnumerable of IFeature objects.
  /// </summary>
  /// <see cref="IFeature"/>
  public interface IFeatureCollection : ICollection
  {
    /// <summary>
    /// Gets the IFeature with a specificed name.
    /// </summary>
    /// <param name="name">The desired name.</param>
    /// <returns>The IFeature with the specified name, or null.</returns>
    /// <see cref="IFeature"/>
    IFeature GetItemByName(string name);

    /// <summary>
    /// Gets the IFeature with a specificed name.
    /// </summary>
    /// <param name="index">The index</param>
    /// <value>The IFeature at the specified index.</value>
    /// <see cref="IFeature"/>
    [IndexerName("GetByIndex")]
    IFeature this[int index] { get; }
  }
  #endregion
}
