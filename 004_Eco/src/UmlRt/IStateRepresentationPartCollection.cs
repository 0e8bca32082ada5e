namespace Eco.UmlRt
{
  using System.Collections;
  using System.Runtime.CompilerServices;

  /// <summary>
  /// Defines a strongly typed IEnumerable of IStateRepresentationPart objects.
  /// </summary>
  /// <see cref="IStateRepresentationPart"/>
  public interface IStateRepresentationPartCollection : ICollection
  {
    /// <summary>
    /// Gets the IStateRepresentationPart with a specificed name.
    /// </summary>
    /// <param name="index">The index</param>
    /// <value>The IStateRepresentationPart at the specified index.</value>
    /// <see cref="IStateRepresentationPart"/>
    [IndexerName("GetByIndex")]
    IStateRepresentationPart this[int index] { get; }
  }
}
