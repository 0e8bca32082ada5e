/*
 * A set of object ids backed by a dictionary that maps each id to itself. Adding an id equal to
 * one already held replaces the stored instance, and lookups return the stored instance.
 * Enumeration follows the dictionary's keys, so insertion order is not guaranteed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// A custom collection class where each individual item is a type of ObjectId. 
  /// The purpose of the custom class is that the hash code of each individual member is based on the full properties of the ObjectId, not on on the ObjectId 
  /// reference having the same address in memory. 
  /// </summary>
  public sealed class ObjectIdCollection : IEnumerable
  {
    Dictionary<ObjectId, ObjectId> m_Hashtable = new Dictionary<ObjectId, ObjectId>();

    public ObjectIdCollection()
    {
    }

    public ObjectIdCollection(ObjectIdList list)
    {
      if (list == null)
        return;
      foreach (ObjectId id in list)
        this.Add(id);
    }

    public ObjectIdCollection(ObjectIdCollection list)
    {
      if (list == null)
        return;
      foreach (ObjectId id in list)
        this.Add(id);
    }

    public bool IsEmpty
    {
      get { return m_Hashtable.Count == 0; }
    }

    /// <summary>
    /// Moves up to numberOfIds ids out into the result. Example: with 5 ids and numberOfIds 2, two
    /// are copied and then removed here, leaving 3. With numberOfIds 5 or more, all of them are
    /// copied and the table is cleared. A value of zero or less still takes one id, because the
    /// count check runs after the first Add.
    /// </summary>
    public ObjectIdCollection ExtractIds(int numberOfIds)
    {
      ObjectIdCollection result = new ObjectIdCollection();
      ObjectId item;
      foreach (object o in this)
      {
        item = (ObjectId)o;
        result.Add(item);
        if (result.Count >= numberOfIds)
        {
          break;
        }
      }
      if (numberOfIds >= this.Count)
      {
        m_Hashtable.Clear();
      }
      else
      {
        // Removal waits until enumeration has finished, because changing the dictionary while
        // enumerating it would throw.
        foreach (object o in result)
        {
          item = (ObjectId)o;
          this.Remove(item);
        }
      }
      return result;
    }

    public int Count
    {
      get { return m_Hashtable.Count; }
    }

    public void Add(ObjectId value)
    {
      // A duplicate replaces the stored instance, and a null id throws because dictionary keys
      // cannot be null.
      m_Hashtable[value] = value;
    }

    public void Add(ObjectIdCollection list)
    {
      if (list == null)
        return;
      foreach (ObjectId id in list)
        this.Add(id);
    }

    /// <summary>
    /// Returns whichever id enumeration yields first, or null when the collection is empty.
    /// </summary>
    public ObjectId Any
    {
      get
      {
        foreach (ObjectId id in this)
          return id;
        return null;
      }
    }

    public IEnumerator GetEnumerator()
    {
      return m_Hashtable.Keys.GetEnumerator();
    }

    public ObjectIdCollection Clone()
    {
      ObjectIdCollection result = new ObjectIdCollection();
      foreach (ObjectId id in this)
      {
        result.Add(id);
      }
      return result;
    }

    /// <summary>
    /// Returns the stored instance equal to id, which may be a different object from id, or null if
    /// none is held.
    /// </summary>
    public ObjectId IdById(ObjectId id)
    {
      ObjectId result;
      m_Hashtable.TryGetValue(id, out result);
      return result;
    }

    public bool Contains(ObjectId id)
    {
      return m_Hashtable.ContainsKey(id);
    }

    public void Remove(ObjectId value)
    {
      m_Hashtable.Remove(value);
    }

    /// <summary>
    /// Joins the keys with ", " and uses the builder's length to decide whether a separator is
    /// needed.
    /// </summary>
    public string CommaSeparatedIdList()
    {
      StringBuilder result = new StringBuilder();
      foreach (ObjectId id in this)
      {
        if (result.Length != 0)
          result.Append(", ");
        result.Append(id.Key);
      }
      return result.ToString();
    }
  }
}
