using System;
using Eco.UmlRt;
using Eco.Support;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.Services;
using Eco.Support.Deriver;


namespace Eco.Handles
{
  /// <summary>
  /// Elements do not have values. Instead, elements are always provided on a per request basis.
  /// The rational behind this is that the OCL might be evaluated in different languages, which
  /// for instance might provide a different extent for the self context. Hence we have an
  /// AbstractRenderedTupleProperty which evaluates an element and than wraps is up as a value
  /// with a validity signal.
  /// </summary>
  public abstract class AbstractRenderedTupleProperty :
	AbstractDeriver, ISubscribableElementProvider
  {
    protected readonly RenderedTuplePropertyDescriptor m_Descriptor;
    protected readonly ITuplePropertyRenderingContext m_Owner;
    private IElement m_Value;

    protected IElement Element {
      get {
        return m_Value;
      }
    }

    protected abstract object DoGetValue();
    public abstract void SetValue(object value);


    protected bool m_IsNullElementProperty = false;
    protected bool m_ValueRead = false;

    protected AbstractRenderedTupleProperty(RenderedTuplePropertyDescriptor descriptor, ITuplePropertyRenderingContext owner) {
      m_Descriptor = descriptor;
      m_Owner = owner;
    }

    internal virtual void MakeListsCurrent() {
      m_Owner.SignalPropertyChanged(m_Descriptor.Name);
    }


    public override String ToString() {
      return m_Owner.Element == null ? base.ToString() : m_Owner.Element.AsObject.ToString();
    }

    protected override void DoNotifyOutOfDate() {
      m_Owner.PropertyOutOfDate(m_Descriptor.Name);
      m_elementChangedPublisher.Send(this, EventArgs.Empty);
    }

    private readonly Publisher m_elementChangedPublisher = new Publisher();

    /// <summary>
    /// A missing owner element forces null; otherwise it derives, subscribing only when asked.
    /// </summary>
    protected override void DoDeriveAndSubscribe(bool subscribe) {
      IElement oldValue = m_Value;

      IElement user = m_Owner.Element;

      if (user == null) {
	// Note that a null-element property never 
	// can cause a redundant derive because the provider
	// is always null...
	m_IsNullElementProperty = true;
	m_Value = null;
	// Change is reported only if the old value had been read, so unread values raise no events.
	if (m_ValueRead)
	  m_Descriptor.DoOnValueChanged(this, null);
      } else {
	m_IsNullElementProperty = false;
	if (subscribe)
		m_Value = m_Descriptor.DeriveAndSubscribe(((IRenderingContext)m_Owner).ServiceProvider, 
			user, ReevaluateSubscriber, ResubscribeSubscriber);
	else
		m_Value = m_Descriptor.DeriveAndSubscribe(((IRenderingContext)m_Owner).ServiceProvider, user, null, null);
	
	// A null previous value always counts as a change.
	if (m_ValueRead && (oldValue == null || !oldValue.Equals(m_Value))){
	  m_Descriptor.DoOnValueChanged(this, null);
	}
      }

      // Cleared so the next change is reported only after another read.
      m_ValueRead = false;
    }

    IElement IElementProvider.Element {
      get {
        EnsureCurrent();
        return m_Value;
      }
    }

    void ISubscribableElementProvider.SubscribeToElement(ISubscriber subscriber) {
      m_elementChangedPublisher.AddSubscription(subscriber);
    }

    public object GetValue() {
      object result = DoGetValue();
      // Set after reading, so the read itself marks the value as seen.
      m_ValueRead = true;
      return result;
    }
  }
}
