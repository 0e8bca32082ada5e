using System;
using Eco.ObjectRepresentation;
using Eco.Subscription;

namespace Eco.Handles
{
  /// <summary>
  /// Asks a DeriveValue handler for the value of a column on a row's element. The handler sets
  /// ResultElement, and subscribes ValueChangeSubscriber to what the value is computed from (and
  /// ResubscribeSubscriber to what decides that), so that the row follows changes.
  /// </summary>
  public sealed class DeriveEventArgs : EventArgs
  {
    private readonly string m_Name;
    private readonly IEcoServiceProvider m_ServiceProvider;
    private readonly IElement m_RootElement;
    private readonly ISubscriber m_ValueChangeSubscriber;
    private readonly ISubscriber m_ResubscribeSubscriber;
    private readonly IStaticContext m_StaticContext;
    private IElement m_ResultElement;

    public DeriveEventArgs(string name, IEcoServiceProvider serviceProvider, IElement rootElement,
      ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber, IStaticContext staticContext)
    {
      m_Name = name;
      m_ServiceProvider = serviceProvider;
      m_RootElement = rootElement;
      m_ValueChangeSubscriber = valueChangeSubscriber;
      m_ResubscribeSubscriber = resubscribeSubscriber;
      m_StaticContext = staticContext;
    }

    /// <summary>The name of the column.</summary>
    public string Name { get { return m_Name; } }
    /// <summary>The services of the handle.</summary>
    public IEcoServiceProvider ServiceProvider { get { return m_ServiceProvider; } }
    /// <summary>The element of the row.</summary>
    public IElement RootElement { get { return m_RootElement; } }
    /// <summary>Told of a change of what the value is computed from; null when not subscribing.</summary>
    public ISubscriber ValueChangeSubscriber { get { return m_ValueChangeSubscriber; } }
    /// <summary>Told of a change of what decides what the value is computed from.</summary>
    public ISubscriber ResubscribeSubscriber { get { return m_ResubscribeSubscriber; } }
    /// <summary>The static context of the rows.</summary>
    public IStaticContext StaticContext { get { return m_StaticContext; } }

    /// <summary>
    /// The value, set by the handler.
    /// </summary>
    public IElement ResultElement
    {
      get { return m_ResultElement; }
      set { m_ResultElement = value; }
    }
  }
}
