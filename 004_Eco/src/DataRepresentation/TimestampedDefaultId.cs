/*
 * A DefaultId that carries a serialized timestamp and overrides Timestamp, so DefaultId's equality
 * and hashing include it. CloneWithClassId passes the timestamp on to the copy.
 */
using System;

using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  [Serializable, DataContract]
  
  public sealed class TimestampedDefaultId : DefaultId
  {
    [DataMember]
    private int timestamp;

    public TimestampedDefaultId(object key, int classId, int timestamp) : base(key, classId)
    {
     this.timestamp = timestamp;
    }

    public override int Timestamp
    {
      get { return timestamp; }
    }

    public override ObjectId CloneWithClassId(int topSortedIndex)
    {
      return new TimestampedDefaultId(this.Key, topSortedIndex, this.Timestamp);
    }
  }
}
