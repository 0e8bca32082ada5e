using System;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// The stored value of a single-valued association end that is kept through a link object, as carried between the cache and a persistence mapper.
  /// </summary>
  [Serializable, DataContract]
  
  public class IndirectSingleAssociationEnd
  {
  }
}
