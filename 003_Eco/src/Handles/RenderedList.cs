using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Eco.Handles
{
  /// <summary>
  /// The rows a handle renders, for binding. The list is read-only to its users; its owner brings
  /// it up to date with Update, which keeps the rows that are still there (so their state and
  /// bindings stay) and tells each change through CollectionChanged.
  /// </summary>
  public sealed class RenderedList<T> : IList, INotifyCollectionChanged where T : AbstractRenderedTuple
  {
    private readonly List<T> m_Items = new List<T>();
    private readonly IRenderingContext m_Context;

    public RenderedList(IRenderingContext context)
    {
      m_Context = context;
    }

    /// <summary>
    /// The owner of the rows.
    /// </summary>
    public IRenderingContext Context
    {
      get { return m_Context; }
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    private void Signal(NotifyCollectionChangedEventArgs e)
    {
      NotifyCollectionChangedEventHandler handler = CollectionChanged;
      if (handler != null)
        handler(this, e);
    }

    /// <summary>
    /// Makes the list hold the rows given, in their order: a row equal to one held keeps the one
    /// held. Removals come first, then additions and moves, each told as it is made.
    /// </summary>
    internal void Update(IList<T> rows)
    {
      for (int i = m_Items.Count - 1; i >= 0; i--)
      {
        if (!rows.Contains(m_Items[i]))
          RemoveRow(i);
      }
      for (int i = 0; i < rows.Count; i++)
      {
        int j = i < m_Items.Count ? m_Items.IndexOf(rows[i], i) : -1;
        if (j == i)
          continue;
        if (j < 0)
        {
          m_Items.Insert(i, rows[i]);
          Signal(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, rows[i], i));
        }
        else
        {
          T item = m_Items[j];
          m_Items.RemoveAt(j);
          m_Items.Insert(i, item);
          Signal(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, i, j));
        }
      }
      while (m_Items.Count > rows.Count)
        RemoveRow(m_Items.Count - 1);
    }

    private void RemoveRow(int index)
    {
      T item = m_Items[index];
      m_Items.RemoveAt(index);
      Signal(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
    }

    /// <summary>
    /// Drops all rows, as when the columns change and rows must be made anew.
    /// </summary>
    internal void Reset()
    {
      m_Items.Clear();
      Signal(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    /// <summary>
    /// Tells the changes that the rows hold back to their listeners.
    /// </summary>
    internal void MakeListsCurrent()
    {
      foreach (T item in m_Items.ToArray())
      {
        if (item.HasUnNotifiedChange)
          item.MakeListsCurrent();
      }
    }

    public object this[int index]
    {
      get { return m_Items[index]; }
      set { throw new NotSupportedException(HandlesStringRes.sListIsReadOnly); }
    }

    public int Count
    {
      get { return m_Items.Count; }
    }

    public bool IsReadOnly
    {
      get { return true; }
    }

    public bool IsFixedSize
    {
      get { return true; }
    }

    public bool IsSynchronized
    {
      get { return false; }
    }

    public object SyncRoot
    {
      get { return this; }
    }

    public bool Contains(object value)
    {
      return IndexOf(value) >= 0;
    }

    public int IndexOf(object value)
    {
      return value is T ? m_Items.IndexOf((T)value) : -1;
    }

    public void CopyTo(Array array, int index)
    {
      ((ICollection)m_Items).CopyTo(array, index);
    }

    public IEnumerator GetEnumerator()
    {
      return m_Items.GetEnumerator();
    }

    public int Add(object value)
    {
      throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
    }

    public void Insert(int index, object value)
    {
      throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
    }

    public void Remove(object value)
    {
      throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
    }

    public void RemoveAt(int index)
    {
      throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
    }

    public void Clear()
    {
      throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
    }
  }
}
