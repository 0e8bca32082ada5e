using Eco.Subscription;

namespace Eco.ObjectRepresentation
{
  /// <summary>
  /// Provides an element and tells subscribers when it provides another one.
  /// </summary>
  public interface ISubscribableElementProvider : IElementProvider
  {
    /// <summary>
    /// Subscribes to a change of the element provided (not to changes within the element).
    /// </summary>
    void SubscribeToElement(ISubscriber subscriber);
  }
}
