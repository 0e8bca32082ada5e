using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// The contents of a set of objects, one ObjectContents for each object id, as carried between
  /// the cache and a persistence mapper in either direction. Enumerates in the order the objects
  /// were added.
  /// </summary>
  [Serializable, DataContract]
  
  public class Datablock : IEnumerable<ObjectContents>
  {
    [DataMember]
    private List<ObjectContents> m_Contents = new List<ObjectContents>();

    /// <summary>
    /// Index by id over m_Contents; rebuilt on demand, so it is not serialized.
    /// </summary>
    [NonSerialized]
    private Dictionary<ObjectId, ObjectContents> m_Index;

    public Datablock()
    {
    }

    public int Count
    {
      get { return Contents.Count; }
    }

    /// <summary>
    /// Returns null when the block holds no contents for the id.
    /// </summary>
    public ObjectContents GetObjectContents(ObjectId objectId)
    {
      ObjectContents result;
      if (Index.TryGetValue(objectId, out result))
        return result;
      return null;
    }

    /// <summary>
    /// Adds empty contents for the id when the block holds none yet.
    /// </summary>
    public ObjectContents GetEnsuredObjectContents(ObjectId objectId)
    {
      ObjectContents result = GetObjectContents(objectId);
      if (result == null)
      {
        result = new ObjectContents(objectId);
        Contents.Add(result);
        Index[objectId] = result;
      }
      return result;
    }

    private List<ObjectContents> Contents
    {
      get
      {
        if (m_Contents == null)
          m_Contents = new List<ObjectContents>();
        return m_Contents;
      }
    }

    private Dictionary<ObjectId, ObjectContents> Index
    {
      get
      {
        if (m_Index == null)
        {
          m_Index = new Dictionary<ObjectId, ObjectContents>();
          foreach (ObjectContents oc in Contents)
            m_Index[oc.ObjectId] = oc;
        }
        return m_Index;
      }
    }

    public IEnumerator<ObjectContents> GetEnumerator()
    {
      return Contents.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
