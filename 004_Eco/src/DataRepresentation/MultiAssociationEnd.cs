using System;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// The stored value of a multi-valued association end, as carried between the cache and a persistence mapper.
  /// </summary>
  [Serializable, DataContract]
  
  public class MultiAssociationEnd
  {
    [DataMember]
    private ObjectIdList m_List = new ObjectIdList();

    /// <summary>
    /// The ids of the linked objects, in the end's order.
    /// </summary>
    public ObjectIdList List
    {
      get { return m_List; }
    }
  }
}
