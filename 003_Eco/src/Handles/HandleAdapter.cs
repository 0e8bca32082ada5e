using System.Collections;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Support.Deriver;

namespace Eco.Handles
{
  /// <summary>
  /// Renders the element of a handle as rows for binding: one row per item of a collection, else
  /// one for the element, with the columns of its tuple descriptor. The rows are derived when the
  /// list is read and follow the handle's element; a change queues the adapter on the display
  /// queue, which brings the list and the changed rows up to date.
  /// </summary>
  internal sealed class HandleAdapter : AbstractDeriver, ITupleRenderingContext, INotifyOnIdle
  {
    private readonly ElementHandle m_Handle;
    private readonly RenderedTupleDescriptor m_TupleDescriptor;
    private readonly RenderedList<AbstractRenderedTuple> m_List;
    private List<AbstractRenderedTuple> m_Rows;
    private bool m_DesignMode;

    public HandleAdapter(ElementHandle handle)
    {
      m_Handle = handle;
      m_TupleDescriptor = new RenderedTupleDescriptor(new ItemStaticContext(handle));
      m_List = new RenderedList<AbstractRenderedTuple>(this);
    }

    /// <summary>
    /// The rows, up to date.
    /// </summary>
    public IList List
    {
      get
      {
        MakeCurrent();
        return m_List;
      }
    }

    /// <summary>
    /// Derives the rows if need be, and puts rows derived into the list; the list is changed
    /// outside the derivation, so that its listeners may read it.
    /// </summary>
    private void MakeCurrent()
    {
      EnsureCurrent();
      List<AbstractRenderedTuple> rows = m_Rows;
      m_Rows = null;
      if (rows != null)
        m_List.Update(rows);
    }

    public RenderedTupleDescriptor TupleDescriptor
    {
      get { return m_TupleDescriptor; }
    }

    public IEcoServiceProvider ServiceProvider
    {
      get { return m_Handle; }
    }

    /// <summary>
    /// Sets the columns up anew; the rows are made again on the next read.
    /// </summary>
    public void SetupProperties(ColumnCollection columns, bool addDefaultProperties, bool addDefaultNestings,
      bool addExternalId, bool addSelfColumn, MemberVisibility memberVisibility, NestingCollection nestings,
      bool designMode, NullRowMode nullRowMode, bool supportSorting, bool allowNew, FilterMode filterMode)
    {
      m_DesignMode = designMode;
      DescriptorFactory factory = new DescriptorFactory(nestings, memberVisibility, designMode, supportSorting, allowNew, filterMode);
      m_TupleDescriptor.SetupProperties(columns, addDefaultProperties, addDefaultNestings, addExternalId, addSelfColumn,
        memberVisibility, factory, designMode, nullRowMode, supportSorting, allowNew, filterMode);
      if (m_List.Count > 0)
        m_List.Reset();
      MarkSubscriptionOutOfDate();
    }

    /// <summary>
    /// The row that shows the element, or null.
    /// </summary>
    public AbstractRenderedTuple GetRenderedTupleForElement(IElement element)
    {
      foreach (AbstractRenderedTuple tuple in List)
      {
        if (tuple.Element != null && tuple.Element.IsEqual(element))
          return tuple;
      }
      return null;
    }

    protected override void DoDeriveAndSubscribe(bool subscribe)
    {
      IElement element = m_Handle.Element;
      if (subscribe)
      {
        m_Handle.SubscribeToElement(ReevaluateSubscriber);
        if (element != null)
          element.SubscribeToValue(ReevaluateSubscriber);
      }
      m_Rows = HandleUtils.MakeRows(element, this, m_TupleDescriptor.NullRowMode, m_DesignMode);
    }

    protected override void DoNotifyOutOfDate()
    {
      DisplayQueue.Add(this);
    }

    public void PartOutOfDate()
    {
      DisplayQueue.Add(this);
    }

    void INotifyOnIdle.NotifyOnIdle()
    {
      MakeCurrent();
      m_List.MakeListsCurrent();
    }
  }
}
