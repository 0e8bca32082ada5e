using System;
using System.Collections.ObjectModel;
using Eco.Support;

namespace Eco.Handles
{
  /// <summary>
  /// The nestings of a handle: how the nested lists named by its columns are shown. Each change
  /// of the collection, or of a nesting in it, raises OnChange.
  /// </summary>
  public sealed class NestingCollection : Collection<Nesting>, INestingProvider
  {
    private readonly ElementHandle m_Owner;

    public NestingCollection(ElementHandle owner)
    {
      m_Owner = owner;
    }

    /// <summary>
    /// The handle whose nestings these are.
    /// </summary>
    public ElementHandle Owner
    {
      get { return m_Owner; }
    }

    /// <summary>
    /// Raised when a nesting is added, removed or changed.
    /// </summary>
    public event EventHandler OnChange;

    /// <summary>
    /// The nesting of the name, or null.
    /// </summary>
    public INesting this[string name]
    {
      get
      {
        foreach (Nesting nesting in this)
        {
          if (EcoSupport.CaseIndependentEqual(nesting.Name, name))
            return nesting;
        }
        return null;
      }
    }

    internal void Changed()
    {
      if (OnChange != null)
        OnChange(this, EventArgs.Empty);
    }

    protected override void InsertItem(int index, Nesting item)
    {
      if (item == null)
        throw new ArgumentNullException("item");
      if (this[item.Name] != null)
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
  }
}
