using System;
using Eco.ObjectRepresentation;

namespace Eco.Handles
{
  /// <summary>
  /// The value of a nested column: a list of rows, one per item of the collection the column's
  /// expression gives, with the columns of the nested descriptor. A change in a nested row is
  /// told as a change of the column in the owning row.
  /// </summary>
  public sealed class RenderedTupleListProperty : AbstractRenderedTupleProperty, ITupleRenderingContext
  {
    private RenderedList<AbstractRenderedTuple> m_List;

    public RenderedTupleListProperty(RenderedTuplePropertyDescriptor descriptor, ITuplePropertyRenderingContext owner)
      : base(descriptor, owner)
    {
    }

    public RenderedTupleDescriptor TupleDescriptor
    {
      get { return m_Descriptor.GetOwnItemProperties(); }
    }

    public IEcoServiceProvider ServiceProvider
    {
      get { return m_Owner.ServiceProvider; }
    }

    public void PartOutOfDate()
    {
      m_Owner.PropertyOutOfDate(m_Descriptor.Name);
    }

    private RenderedList<AbstractRenderedTuple> MakeCurrent()
    {
      EnsureCurrent();
      if (m_List == null)
        m_List = new RenderedList<AbstractRenderedTuple>(this);
      m_List.Update(HandleUtils.MakeRows(Element, this, TupleDescriptor.NullRowMode, false));
      m_List.MakeListsCurrent();
      return m_List;
    }

    protected override object DoGetValue()
    {
      return MakeCurrent();
    }

    internal override void MakeListsCurrent()
    {
      MakeCurrent();
      base.MakeListsCurrent();
    }

    /// <summary>
    /// A nested list is changed through its rows, not set.
    /// </summary>
    public override void SetValue(object value)
    {
      throw new NotSupportedException(HandlesStringRes.sListIsReadOnly);
    }
  }
}
