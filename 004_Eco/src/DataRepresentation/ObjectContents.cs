using System;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// The stored values of one object, as carried between the cache and a persistence mapper.
  /// </summary>
  [Serializable, DataContract]
  
  public class ObjectContents
  {
    /// <summary>
    /// Stands for a member whose stored value is null, so that it can be told from a member that
    /// was not read.
    /// </summary>
    [Serializable, DataContract]
    
    public sealed class NullValue
    {
    }
  }
}
