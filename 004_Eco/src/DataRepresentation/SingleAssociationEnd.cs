using System;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// The stored value of a single-valued association end, as carried between the cache and a persistence mapper.
  /// </summary>
  [Serializable, DataContract]
  
  public class SingleAssociationEnd
  {
    [DataMember]
    private ObjectId m_Id;

    [DataMember]
    private int m_OrderNo;

    /// <summary>
    /// id is null for an empty link; orderNo is the position in the opposite ordered multi-end,
    /// -1 when there is none.
    /// </summary>
    public SingleAssociationEnd(ObjectId id, int orderNo)
    {
      m_Id = id;
      m_OrderNo = orderNo;
    }

    public ObjectId Id
    {
      get { return m_Id; }
    }

    public int OrderNo
    {
      get { return m_OrderNo; }
    }
  }
}
