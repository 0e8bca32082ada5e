using System.Collections.Specialized;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Makes the arguments of a CollectionChanged event from what a list knows of a change: the
    /// kind of change, the item and its new and old positions (-1 when not known).
    /// </summary>
    public static class NotifyCollectionChangedArgumentCooker
    {
        /// <summary>
        /// The arguments of the change; a change of one item whose position is not known is
        /// reported as a Reset, and null is returned for a Move of an unknown position.
        /// </summary>
        public static NotifyCollectionChangedEventArgs Get(object item, NotifyCollectionChangedAction action, int newpos, int oldpos)
        {
            switch (action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (newpos < 0)
                        return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                    return new NotifyCollectionChangedEventArgs(action, item, newpos);
                case NotifyCollectionChangedAction.Remove:
                    if (oldpos < 0)
                        return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                    return new NotifyCollectionChangedEventArgs(action, item, oldpos);
                case NotifyCollectionChangedAction.Move:
                    if (newpos < 0 || oldpos < 0)
                        return null;
                    return new NotifyCollectionChangedEventArgs(action, item, newpos, oldpos);
                default:
                    return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            }
        }
    }
}
