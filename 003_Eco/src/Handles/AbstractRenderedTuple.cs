using System;
using System.ComponentModel;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.Handles
{
  /// <summary>
  /// There are two entities in a Tuple renders.  The AbstractRenderedTuple contains 
  /// the values of a tuple alltogether.  The individual values are represented 
  /// as an AbstractRenderedTupleProperty.&lt;p>
  /// 
  /// The AbstractRenderedTuple corrsponds to a data source in ADO.Net and is represented by
  /// a curcly bracket (i.e. {) in the binding.&lt;p>
  /// 
  /// The goal of the AbstractRenderedTuple is to maintain a list of AbstractRenderedTupleProperty's
  /// which are correct with respec to the underlying data model.
  /// This model is maintained during the following protocol (which is almost
  /// language independent):
  /// * The ListManager receives an out-of-date message handled by 
  /// the OutOfDateOutsideEventCall method.
  /// * The next time an accessor is called in the List Manager, for instance
  /// the Current property, the knowledge from the previous out-of-date message
  /// is exploited to provide this accessor with a current list of values.  Since
  /// an accessor almost certainly will be called during the construction of the List Manager
  /// we eventually should arrive at a time when the List Manager is accurate.&lt;p>
  /// 
  /// The final details dealing with out-of-date messages are as follows:
  /// * An AbstractRenderedTupleProperty's value is the empty set of none has been derived yet
  /// * An AbstractRenderedTupleProperty out-of-date signal is generated when 
  /// a) the OutOfDateMethod is called
  /// b) the derived value turns out to be different from the previous value, irrelevant
  /// of it has been read or not.
  /// * A ListManager out-of-date signal is generated when it has received an
  /// out-of-date method from one of its tuples and it has done some necessary 
  /// re-subscription and update.
  /// * A ListManager redundant signal is generated when it has 
  /// received an out-of-date signal and during its items generation
  /// has performed no changes to its ordering.
  /// * The ListManager gets no signals if all its descriptors add secondary content
  /// (i.e as derived elements) rather than primary content (i.e. as element which when
  /// updated will prompt a new extent to be formed and calling the 
  /// OrderingMayHaveChange method.
  /// * The BinderTuplePropertyDescriptor derive methods are responsible for 
  /// calling OutOfDate and keeping track of redundant versus non-redundant updates. &lt;P>
  /// 
  /// A subtle problem with Lists m_ComponentModel is the situation that we subscribe to an
  /// object which later becomes a sub object of another object. When the values of the
  /// sub-object are changed then that signal might be intercepted by the
  /// TuploPropertyDescriptor which actually would like to listen to signals on the top object.
  /// An example is provided by a derivation like Invoice::Lines::sum_amount  expression.
  /// If the Amount is changed signals are sent to all the invoice line objects.
  /// This is what we wan't. On the other hand if the Amount for an invoice line is changed
  /// then that may signal to the  invoice line list with the risk of double triggers of the
  /// AggregateProperty. The bindings need to use a further clever suscription pattern
  /// with a real singaller on each list. Actually this is how the Binder is done for the yellow
  /// parts. It should also be the way for solving this luckyc situation. The second problem
  /// is that the derive methods for sub-expressinos after a resubscribe gets invoked
  /// before the top expression. This may cause interference. For instance, assume that the top
  /// expression is Invoice::Lines::sum_amount and that the event derived attribute
  /// Invoice::Lines itself has been changed. The invoice lines are subscribed to and the
  /// change to the "Lines" property causes a resubscribe event which signals to the RenderedTupleProperty
  /// object, i.e. through sum_amount on the old set of invoice lines which then responds
  /// with a derive call. If the subscribe happens before the resubscribe (which supports the yellow-part
  /// nested property pattern) the the derive call will see this updated extent which is not what we want.
  /// Observe that there is nothing strange about resubscribing during a signal by the way. A use case
  // is a TupleHandle beeing created before the List manager has been subscribed...
  /// </summary>
  public abstract class AbstractRenderedTuple : INotifyPropertyChanged, ITuplePropertyRenderingContext
  {
    /// <summary>
    /// One slot per descriptor column, created lazily on first access.
    /// </summary>
    private AbstractRenderedTupleProperty[] m_Properties;
    private readonly ITupleRenderingContext m_Owner;
    private readonly IElement m_Root;
    public ITupleRenderingContext Owner { get { return m_Owner; } }

    /// <summary>
    /// The HasUnNotifiedChange is only written by a stable renderer and handle
    /// so when it is set and the handles are made current it can be cleared wthout
    /// risk. There is no synchronization failure since the HasUnNotifiedChange
    /// is false when stability occurs.
    /// </summary>
    internal bool HasUnNotifiedChange {
      // Set by PropertyOutOfDate and cleared only by MakeListsCurrent.
      get { return m_NeedsPush; }
      set { m_NeedsPush = value; }
    }

    /// <summary>
    /// Pushes any out-of-date messages on to the server.
    /// </summary>
    internal void MakeListsCurrent() {
      // Properties never requested are still null and are skipped.
      foreach (var prop in m_Properties) {
        if (prop != null)
          prop.MakeListsCurrent();
      }
      m_NeedsPush = false;
    }
    /// <summary>
    /// Not valid to call when TestTuples are used in the ListManager.
    /// </summary>
    public virtual bool IsTestTuple {
      get { return false; }
    }


    public override bool Equals(Object obj){
      var that = obj as AbstractRenderedTuple;
      if( that == null)
        return false;
      // Tuples with no root are all equal to each other, regardless of owner.
      if( m_Root == null)
        return that.m_Root == null;
      else
        return m_Root.IsEqual(that.m_Root) && m_Owner.TupleDescriptor == that.m_Owner.TupleDescriptor;
    }

    public override int GetHashCode(){
      if( m_Root == null)
        return 0;
      else
        return m_Root.GetIsEqualHashCode();
    }

    IEcoServiceProvider IRenderingContext.ServiceProvider
    {
      get { return m_Owner.ServiceProvider; }
    }

    /// <summary>
    /// Order: mark pending, tell the owner, then notify bindings, so a listener reading back sees
    /// the owner already flagged.
    /// </summary>
    void ITuplePropertyRenderingContext.PropertyOutOfDate(String name)
    {
      m_NeedsPush = true;
      m_Owner.PartOutOfDate();
      SignalPropertyChanged(name);
    }

    private bool m_NeedsPush;

    public void SignalPropertyChanged(String name)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(name));
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public IElement Element {
      get { return m_Root; }
    }

    public AbstractRenderedTupleProperty GetProperty(
        RenderedTuplePropertyDescriptor descriptor) {
      // Sized from the descriptor count at first use; columns added later would index past the
      // array.
      if (m_Properties == null)
        m_Properties = new AbstractRenderedTupleProperty[m_Owner.TupleDescriptor.Count];
      var col = m_Owner.TupleDescriptor.IndexOf(descriptor);
      if (col == -1)
        throw new ArgumentException(HandlesStringRes.sDescriptorIsNotAProperty);
      // Nested columns get list properties; test tuples get test properties tied to their column
      // index.
      if (m_Properties[col] == null) {
        if (descriptor.IsNested)
          m_Properties[col] = new RenderedTupleListProperty(descriptor, this);
        else if(!IsTestTuple)
          m_Properties[col] = new RenderedTupleProperty(descriptor, this);
        else
          m_Properties[col] = new RenderedTupleTestProperty(descriptor, this, col);
      }
      return m_Properties[col];
    }


    protected AbstractRenderedTuple(IElement element, ITupleRenderingContext owner){
      m_Root = element;
      m_Owner = owner;
    }

  }
}
