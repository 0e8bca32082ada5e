using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// Identifies one object by its key and the index of its class. Ids are values: two ids of the
  /// same type with equal keys and class ids are equal and hash alike, so they work as dictionary
  /// keys whichever instance is used.
  /// </summary>
  [Serializable, DataContract]
  [KnownType(typeof(DefaultId)), KnownType(typeof(TimestampedDefaultId)), KnownType(typeof(InternalObjectId))]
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

    private const byte KindInternal = 0;
    private const byte KindDefault = 1;
    private const byte KindTimestamped = 2;

    private const byte KeyInt32 = 0;
    private const byte KeyInt64 = 1;
    private const byte KeyString = 2;
    private const byte KeyGuid = 3;
    private const byte KeyOther = 4;

    /// <summary>
    /// Writes the id to the stream (kind, class id, key, and the timestamp of a timestamped id) so
    /// that <see cref="DeserializeId"/> reads back an equal id. Int32, Int64, string and Guid keys
    /// are written directly, other keys with the binary formatter.
    /// </summary>
    public static void SerializeId(Stream target, ObjectId id)
    {
      if (target == null)
        throw new ArgumentNullException("target");
      if (id == null)
        throw new ArgumentNullException("id");
      BinaryWriter writer = new BinaryWriter(target);
      if (id is InternalObjectId)
        writer.Write(KindInternal);
      else if (id is TimestampedDefaultId)
        writer.Write(KindTimestamped);
      else if (id is DefaultId)
        writer.Write(KindDefault);
      else
        throw new ArgumentException("Unknown kind of object id: " + id.GetType().FullName, "id");
      writer.Write(id.ClassId);
      if (id.Key is int)
      {
        writer.Write(KeyInt32);
        writer.Write((int)id.Key);
      }
      else if (id.Key is long)
      {
        writer.Write(KeyInt64);
        writer.Write((long)id.Key);
      }
      else if (id.Key is string)
      {
        writer.Write(KeyString);
        writer.Write((string)id.Key);
      }
      else if (id.Key is Guid)
      {
        writer.Write(KeyGuid);
        writer.Write(((Guid)id.Key).ToByteArray());
      }
      else
      {
        writer.Write(KeyOther);
        writer.Flush();
        new BinaryFormatter().Serialize(target, id.Key);
      }
      if (id is TimestampedDefaultId)
        writer.Write(id.Timestamp);
      writer.Flush();
    }

    /// <summary>
    /// Reads an id written by <see cref="SerializeId"/>.
    /// </summary>
    public static ObjectId DeserializeId(Stream source)
    {
      if (source == null)
        throw new ArgumentNullException("source");
      BinaryReader reader = new BinaryReader(source);
      byte kind = reader.ReadByte();
      int classId = reader.ReadInt32();
      object key;
      byte keyKind = reader.ReadByte();
      switch (keyKind)
      {
        case KeyInt32:
          key = reader.ReadInt32();
          break;
        case KeyInt64:
          key = reader.ReadInt64();
          break;
        case KeyString:
          key = reader.ReadString();
          break;
        case KeyGuid:
          key = new Guid(reader.ReadBytes(16));
          break;
        case KeyOther:
          key = new BinaryFormatter().Deserialize(source);
          break;
        default:
          throw new InvalidDataException("Unknown kind of object id key: " + keyKind);
      }
      switch (kind)
      {
        case KindInternal:
          return new InternalObjectId(key, classId);
        case KindDefault:
          return new DefaultId(key, classId);
        case KindTimestamped:
          return new TimestampedDefaultId(key, classId, reader.ReadInt32());
        default:
          throw new InvalidDataException("Unknown kind of object id: " + kind);
      }
    }
  }
}
