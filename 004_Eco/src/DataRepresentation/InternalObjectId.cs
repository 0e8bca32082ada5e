using System;
using System.Runtime.Serialization;


namespace Eco.DataRepresentation
{
  /// <summary>
  /// Ids of this type are never storable; CloneWithClassId keeps it internal while swapping the
  /// class id.
  /// </summary>
  [Serializable, DataContract]
  
  public sealed class InternalObjectId : ObjectId
  {
    public override bool IsStorable
    {
      get { return false; }
    }

    public override ObjectId CloneWithClassId(int topSortedIndex)
    {
      return new InternalObjectId(this.Key, topSortedIndex);
    }

    public InternalObjectId(object key, int classId)
      : base(key, classId)
    {
    }
  }
}
