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
    [DataMember]
    private ObjectIdList m_List1 = new ObjectIdList();

    /// <summary>
    /// The ids of the objects at the far end, reached through the link objects.
    /// </summary>
    public ObjectIdList List1
    {
      get { return m_List1; }
    }
  }
}
