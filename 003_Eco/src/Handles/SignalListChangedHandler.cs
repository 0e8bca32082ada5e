/*
 * Declares a handler that receives standard collection-change arguments describing how a list
 * changed.
 */
using System.Collections.Specialized;

namespace Eco.Handles
{
  public delegate void SignalListChangedHandler(NotifyCollectionChangedEventArgs args);
}
