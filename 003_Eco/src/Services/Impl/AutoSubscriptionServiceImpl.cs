/*
 * Tracks nested auto-subscription contexts as a stack. Starting a subscription pushes the current
 * context and makes a new context, and its subscriber, active. Disposing that context calls back
 * to end the subscription, which requires it to be the active one and restores the previous
 * context. Contexts therefore have to be disposed in the reverse of the order they were started. A
 * disposed context drops its service reference, so reading Subscriber or disposing again
 * afterwards throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Eco.Services;
using Eco.Subscription;
using Eco.Handles;
using Eco.UmlRt;
using Eco.DataRepresentation;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.Interfaces;
using Eco.Framework;

namespace Eco.Services.Impl
{
  internal class AutoSubscriptionContextImpl : IAutoSubscriptionContext
  {
    /// <summary>
    /// Nulled on Dispose, which marks the context as disposed.
    /// </summary>
    private AutoSubscriptionServiceImpl m_AutoSubscriptionService;
    private readonly ISubscriber m_Subscriber;

    public AutoSubscriptionContextImpl(AutoSubscriptionServiceImpl autoSubscriptionService, ISubscriber subscriber)
    {
      m_AutoSubscriptionService = autoSubscriptionService;
      m_Subscriber = subscriber;
    }
    #region IAutoSubscriptionContext Members
    public ISubscriber Subscriber
    {
      get
      {
        if (m_AutoSubscriptionService == null)
          throw new ObjectDisposedException(GetType().Name);
        return m_Subscriber;
      }
    }
    public void Dispose()
    {
      if (m_AutoSubscriptionService == null)
        throw new ObjectDisposedException(GetType().Name);

      // If EndSubscribe throws because this is not the active context, the reference is still set,
      // and the context remains undisposed.
      m_AutoSubscriptionService.EndSubscribe(this);
      m_AutoSubscriptionService = null;
    }
    #endregion
  }

  public class AutoSubscriptionServiceImpl : EcoSpacePart, IAutoSubscriptionService
  {
    #region IAutoSubscriptionService Members

    IAutoSubscriptionContext IAutoSubscriptionService.StartSubscribe(ISubscriber subscriber)
    {
      EnsureActive();

      // The first call pushes null, so ending the outermost context leaves no active context.
      oldContexts.Push(activeContext);
      activeContext =
        new AutoSubscriptionContextImpl(this, subscriber);
      activeSubscriber = subscriber;

      return activeContext;
    }

    IAutoSubscriptionContext IAutoSubscriptionService.ActiveContext
    {
      get { return activeContext; }
    }

    ISubscriber IAutoSubscriptionService.ActiveSubscriber
    {
      get { return activeSubscriber; }
    }

    #endregion

    internal void EndSubscribe(AutoSubscriptionContextImpl context)
    {
      // Ending only the innermost context keeps the stack and the active context consistent.
      if (context != activeContext)
        throw new InvalidOperationException("Can only end subscription for active context");

      activeContext = oldContexts.Pop();
      // The subscriber is re-read from the restored context; it is null after the outermost
      // context ends.
      activeSubscriber = activeContext == null ? null : activeContext.Subscriber;
    }

    private Stack<AutoSubscriptionContextImpl> oldContexts = new Stack<AutoSubscriptionContextImpl>();
    private AutoSubscriptionContextImpl activeContext = null;
    private ISubscriber activeSubscriber = null;
  }
}
