using System;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// Identifies one object by its key and the index of its class. Ids are values: two ids of the
  /// same type with equal keys and class ids are equal and hash alike, so they work as dictionary
  /// keys whichever instance is used.
  /// </summary>
  [Serializable, DataContract]
  
  public abstract class ObjectId
  {
    [DataMember]
    private object key;

    [DataMember]
    private int classId;

    /// <summary>
    /// The key may not be null, because equality and hashing rest on it.
    /// </summary>
    protected ObjectId(object key, int classId)
    {
      if (key == null)
        throw new ArgumentNullException("key");
      this.key = key;
      this.classId = classId;
    }

    public object Key
    {
      get { return key; }
    }

    /// <summary>
    /// The index of the object's class in the type system's top-sorted classes.
    /// </summary>
    public int ClassId
    {
      get { return classId; }
    }

    /// <summary>
    /// Int32.MaxValue means that the id carries no timestamp; subclasses that store one override
    /// this.
    /// </summary>
    public virtual int Timestamp
    {
      get { return Int32.MaxValue; }
    }

    /// <summary>
    /// True when the id can be written to a database.
    /// </summary>
    public abstract bool IsStorable { get; }

    /// <summary>
    /// Returns an id of the same kind and key for another class.
    /// </summary>
    public abstract ObjectId CloneWithClassId(int topSortedIndex);

    /// <summary>
    /// Orders ids by class id, then by key. Keys of the same comparable type are compared
    /// directly; other keys are compared by their invariant text. A null id comes first.
    /// </summary>
    public int Compare(ObjectId other)
    {
      if (other == null)
        return 1;
      int result = classId.CompareTo(other.classId);
      if (result != 0)
        return result;
      if (key.GetType() == other.key.GetType() && key is IComparable)
        return ((IComparable)key).CompareTo(other.key);
      return string.CompareOrdinal(
        Convert.ToString(key, System.Globalization.CultureInfo.InvariantCulture),
        Convert.ToString(other.key, System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Equal when the other id is of the same type with an equal key, class id and timestamp.
    /// </summary>
    public override bool Equals(object obj)
    {
      ObjectId id = obj as ObjectId;
      if (id == null || id.GetType() != GetType())
        return false;
      return key.Equals(id.key) && classId == id.classId && Timestamp == id.Timestamp;
    }

    public override int GetHashCode()
    {
      return key.GetHashCode() ^ (classId * 397);
    }
  }
}
