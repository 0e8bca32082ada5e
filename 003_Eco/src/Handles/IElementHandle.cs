/*
 * Extends a subscribable element provider with an effective-enabled flag, subscriptions to static
 * context and to enabled changes, and a check of whether given variables are used.
 */
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.Services;
using Eco.UmlRt;
using Eco.ObjectRepresentation.Impl;

namespace Eco.Handles
{
  public interface IElementHandle : ISubscribableElementProvider
  {
    bool EffectiveEnabled { get; }
    void SubscribeToStaticContext(ISubscriber subscriber);
    void SubscribeToEffectiveEnabled(ISubscriber subscriber);
    bool UsesVariables(IOclVariables variables);
  }
}
