using System;
using Eco.ObjectRepresentation;

namespace Eco.Handles
{
  /// <summary>
  /// Asks a ReverseDeriveValue handler to write a value set in a column back to the row's element.
  /// </summary>
  public sealed class ReverseDeriveEventArgs : EventArgs
  {
    private readonly string m_Name;
    private readonly IEcoServiceProvider m_ServiceProvider;
    private readonly IElement m_RootElement;
    private readonly IStaticContext m_StaticContext;
    private readonly object m_Value;

    public ReverseDeriveEventArgs(string name, IEcoServiceProvider serviceProvider, IElement rootElement,
      IStaticContext staticContext, object value)
    {
      m_Name = name;
      m_ServiceProvider = serviceProvider;
      m_RootElement = rootElement;
      m_StaticContext = staticContext;
      m_Value = value;
    }

    /// <summary>The name of the column.</summary>
    public string Name { get { return m_Name; } }
    /// <summary>The services of the handle.</summary>
    public IEcoServiceProvider ServiceProvider { get { return m_ServiceProvider; } }
    /// <summary>The element of the row.</summary>
    public IElement RootElement { get { return m_RootElement; } }
    /// <summary>The static context of the rows.</summary>
    public IStaticContext StaticContext { get { return m_StaticContext; } }
    /// <summary>The value set.</summary>
    public object Value { get { return m_Value; } }
  }
}
