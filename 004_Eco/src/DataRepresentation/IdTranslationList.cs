/*
 * Records mappings from old object ids to new ones and a timestamp per id, so callers can rewrite
 * ids after they change. ObjectIdList.ApplyTranslationList uses it this way. Both tables are
 * public serialized fields, and their keys rely on ObjectId equality and hashing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Eco.DataRepresentation;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  #region class IdTranslationList
  [Serializable, DataContract]
  
  public sealed class IdTranslationList
  {
    [DataMember]
    public Dictionary<ObjectId, ObjectId> idTranslationHashtable = new Dictionary<ObjectId,ObjectId>();

    [DataMember]
    public Dictionary<ObjectId, int> timestampTranslationTable = new Dictionary<ObjectId,int>();
    
    public IEnumerable OldIds
    {
      get { return idTranslationHashtable.Keys; }
    }

    public IEnumerable NewIds
    {
      get { return idTranslationHashtable.Values; }
    }

    /// <summary>
    /// An unmapped id, or one mapped to null, comes back unchanged, and a null input gives null.
    /// </summary>
    public ObjectId TranslateToNewId(ObjectId oldId)
    {
      if (oldId == null)
        return null;

      ObjectId id;
      idTranslationHashtable.TryGetValue(oldId, out id);
      if (id != null)
        return id;

      return oldId;
    }

    public void AddTranslation(ObjectId oldId, ObjectId newId)
    {
      // Indexer assignment, so adding an old id again overwrites the earlier mapping instead of
      // throwing.
      idTranslationHashtable[oldId] = newId;
    }

    public void AddTimestampTranslation(ObjectId id, int newTimeStamp)
    {
      timestampTranslationTable[id] = newTimeStamp;
    }

    /// <summary>
    /// Returns -1 when no timestamp was recorded for this id.
    /// </summary>
    public int TranslateTimestamp(ObjectId id)
    {
      if (this.timestampTranslationTable.ContainsKey(id))
        return this.timestampTranslationTable[id];
      else
        return -1;
    }

    public int Count
    {
      get { return idTranslationHashtable.Count; }
    }
  }
  #endregion
}
