using System;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// The stored value of a multi-valued association end that is kept through link objects, as carried between the cache and a persistence mapper.
  /// </summary>
  [Serializable, DataContract]
  
  public class IndirectMultiAssociationEnd
  {
  }
}
