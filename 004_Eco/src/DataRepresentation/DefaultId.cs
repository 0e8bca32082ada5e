/*
 * A storable object id whose equality covers key, class id and timestamp, and which treats
 * TimestampedDefaultId as a comparable type. CloneWithTimestamp chooses between a plain and a
 * timestamped id.
 */
using System;

using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  [Serializable, DataContract]
  
  public class DefaultId : ObjectId
  {
    public override bool IsStorable
    {
      get { return true; }
    }

    public override ObjectId CloneWithClassId(int topSortedIndex)
    {
		return new DefaultId(this.Key, topSortedIndex);
    }

    public DefaultId(object key, int classId) : base(key, classId)
    {
    }

    /// <summary>
    /// The exact type check means no subclass other than TimestampedDefaultId can ever compare
    /// equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj != null && (
          obj.GetType() == typeof(DefaultId) || 
          obj.GetType() == typeof(TimestampedDefaultId)))
      {
        DefaultId id = obj as DefaultId;
        return Key.Equals(id.Key) && ClassId == id.ClassId && Timestamp == id.Timestamp;
      }
      else 
        return false;
    }

    public override int GetHashCode()
    {
      // Timestamp goes into the hash because Equals also compares it.
      return base.GetHashCode() ^ Timestamp;
    }

    public DefaultId CloneWithTimestamp(int timestamp)
    {
      // Int32.MaxValue gives a plain DefaultId, and any other value, including negatives, gives a
      // TimestampedDefaultId.
      if (timestamp == Int32.MaxValue)
        return new DefaultId(Key, ClassId);
      else
        return new TimestampedDefaultId(Key, ClassId, timestamp);
    }
  }
}
