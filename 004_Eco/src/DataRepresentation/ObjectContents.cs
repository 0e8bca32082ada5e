using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// The stored values of one object, as carried between the cache and a persistence mapper.
  /// Members are keyed by their index in the class's AllStructuralFeatures; a member that was not
  /// read or written is not assigned.
  /// </summary>
  [Serializable, DataContract]
  
  public class ObjectContents
  {
    /// <summary>
    /// Stands for a member whose stored value is null, so that it can be told from a member that
    /// was not read.
    /// </summary>
    [Serializable, DataContract]
    
    public sealed class NullValue
    {
      private static readonly NullValue s_Instance = new NullValue();

      /// <summary>
      /// Any NullValue means null; this one is stored in place of every null member.
      /// </summary>
      public static NullValue Instance
      {
        get { return s_Instance; }
      }
    }

    [DataMember]
    private ObjectId m_ObjectId;

    [DataMember]
    private ExistenceState m_ExistenceState = ExistenceState.Existing;

    [DataMember]
    private int m_Timestamp = -1;

    [DataMember]
    private Dictionary<int, object> m_Members = new Dictionary<int, object>();

    public ObjectContents(ObjectId objectId)
    {
      if (objectId == null)
        throw new ArgumentNullException("objectId");
      m_ObjectId = objectId;
    }

    public ObjectId ObjectId
    {
      get { return m_ObjectId; }
    }

    public ExistenceState ExistenceState
    {
      get { return m_ExistenceState; }
      set { m_ExistenceState = value; }
    }

    /// <summary>
    /// The object's version for optimistic locking; -1 when it has none.
    /// </summary>
    public int Timestamp
    {
      get { return m_Timestamp; }
      set { m_Timestamp = value; }
    }

    /// <summary>
    /// A null value is kept as a NullValue, so the member still counts as assigned.
    /// </summary>
    public void SetMember(int index, object value)
    {
      Members[index] = value ?? NullValue.Instance;
    }

    /// <summary>
    /// Throws MemberNotAssignedException for a member that holds no value; a member stored as
    /// NullValue gives null.
    /// </summary>
    public object GetMember(int index)
    {
      object value;
      if (!Members.TryGetValue(index, out value))
        throw new MemberNotAssignedException("Member " + index.ToString() + " is not assigned");
      if (value is NullValue)
        return null;
      return value;
    }

    public bool IsMemberAssigned(int index)
    {
      return Members.ContainsKey(index);
    }

    /// <summary>
    /// A deserializer that skips field initializers leaves the dictionary null; it is made on
    /// first use.
    /// </summary>
    private Dictionary<int, object> Members
    {
      get
      {
        if (m_Members == null)
          m_Members = new Dictionary<int, object>();
        return m_Members;
      }
    }
  }
}
