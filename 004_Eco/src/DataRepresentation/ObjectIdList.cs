/*
 * An ordered list of object ids that allows duplicates. It can rewrite its elements in place from
 * an IdTranslationList, return the stored element equal to a given id, and sort by
 * ObjectId.Compare.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;

using Eco.Persistence;

namespace Eco.DataRepresentation
{
  [Serializable]
  
  public sealed class ObjectIdList : List<ObjectId>
  {
    public ObjectIdList()
    {
    }
    public ObjectIdList(ObjectId id)
    {
      this.Add(id);
    }
    /// <summary>
    /// Each element is cast to ObjectId, so a non-ObjectId item throws InvalidCastException.
    /// </summary>
    public ObjectIdList(IEnumerable e)
    {
      foreach (ObjectId id in e)
        this.Add(id);
    }

    /// <summary>
    /// Swaps each element in place for its translation. TranslateToNewId returns unmapped ids
    /// unchanged, so only ids that actually differ are written. Throws on a null list.
    /// </summary>
    public void ApplyTranslationList(IdTranslationList translationList)
    {
      if (translationList == null)
        throw new ArgumentNullException("translationList");
      for (int i = 0; i < this.Count; i++)
      {
        ObjectId junk;
        junk = this[i];
        ObjectId newId = translationList.TranslateToNewId(junk);
        if (newId != null && !newId.Equals(junk))
        {
          this[i] = newId;
        }
      }
    }

    public ObjectIdList Clone()
    {
      return new ObjectIdList(this);
    }

    public ObjectId[] GetAsArray()
    {
      ObjectId[] result =
        Array.CreateInstance(typeof(ObjectId), this.Count) as ObjectId[];
      this.CopyTo(result, 0);
      return result;
    }

    /// <summary>
    /// IndexOf uses Equals, so this returns the first element equal to id, which may be a different
    /// instance.
    /// </summary>
    public ObjectId IdById(ObjectId id)
    {
      int index = this.IndexOf(id);
      if (index != -1)
        return this[index];
      else
        return null;
    }

    public void AddList(ObjectIdList list)
    {
      if (list == null)
        return;
      foreach (ObjectId id in list)
        this.Add(id);
    }

    public string CommaSeparatedIdList()
    {
      StringBuilder result = new StringBuilder();
      bool first = true;
      foreach (ObjectId id in this)
      {
        if (!first)
          result.Append(", ");
        first = false;
        result.Append(id.Key);
      }
      return result.ToString();
    }

    /// <summary>
    /// Hides List.Sort() so that sorting uses ObjectId.Compare through DefaultIdComparer.
    /// </summary>
    public void Sort()
    {
      Sort(new DefaultIdComparer());
    }

    class DefaultIdComparer: IComparer<ObjectId>
    {
      int IComparer<ObjectId>.Compare(ObjectId x, ObjectId y)
      {
        return x.Compare(y);
      }
    }
  }
}
