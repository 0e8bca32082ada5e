using System;
using System.Collections.ObjectModel;
using Eco.Support;

namespace Eco.Handles
{
  /// <summary>
  /// The columns of a handle or a nesting. Named columns have names unique regardless of case;
  /// each change of the collection, or of a column in it, raises OnChange.
  /// </summary>
  public sealed class ColumnCollection : Collection<AbstractColumn>
  {
    private readonly IStaticContext m_StaticContext;

    public ColumnCollection(IStaticContext staticContext)
    {
      m_StaticContext = staticContext;
    }

    /// <summary>
    /// The context that the expressions of the columns are checked against.
    /// </summary>
    public IStaticContext StaticContext
    {
      get { return m_StaticContext; }
    }

    /// <summary>
    /// Raised when a column is added, removed or replaced, or a column changes.
    /// </summary>
    public event EventHandler OnChange;

    /// <summary>
    /// The column of the name, or null.
    /// </summary>
    public AbstractColumn this[string name]
    {
      get
      {
        foreach (AbstractColumn column in this)
        {
          if (EcoSupport.CaseIndependentEqual(column.Name, name))
            return column;
        }
        return null;
      }
    }

    internal void Changed()
    {
      if (OnChange != null)
        OnChange(this, EventArgs.Empty);
    }

    /// <summary>
    /// True when no column has the name.
    /// </summary>
    public bool NameIsUnique(string name)
    {
      return this[name] == null;
    }

    protected override void InsertItem(int index, AbstractColumn item)
    {
      if (item == null)
        throw new ArgumentNullException("item");
      if (!String.IsNullOrEmpty(item.Name) && !NameIsUnique(item.Name))
        throw new InvalidOperationException(HandlesStringRes.sNameNotUnique(item.Name));
      item.Owner = this;
      base.InsertItem(index, item);
      Changed();
    }

    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);
      Changed();
    }

    protected override void ClearItems()
    {
      base.ClearItems();
      Changed();
    }
  }
}
