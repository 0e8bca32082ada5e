/*
 * Wraps an IEcoList<T> so that Silverlight bindings can use it as a list, and forwards every read
 * and write to that list without keeping a copy. The generic mutators raise PropertyChanged for
 * Count and Item[] straight after the change. CollectionChanged is raised only as a Reset, from
 * NotifyOnIdle. The object is placed on DisplayQueue at construction and again each time the
 * subscription it arms in NotifyOnIdle fires. Each wave of changes therefore leads to one Reset,
 * followed by a fresh subscription. The non-generic IList and ICollection members forward without
 * raising any notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.Handles;

namespace Eco.Silverlight
{
    /// <summary>
    /// INotifyCollectionChanged
    /// </summary>
    public class EcoObservableCollection<T> : IList, IList<T>, INotifyCollectionChanged, INotifyPropertyChanged, INotifyOnIdle where T : class,IEcoObject
    {
        /// <summary>
        /// Wrapped list. Every member reads or writes through it, so this wrapper holds no state of
        /// its own for the items.
        /// </summary>
        readonly IEcoList<T> list;

        /// <summary>
        /// Armed in NotifyOnIdle and cancelled in subs_Receive, so at most one round of
        /// subscriptions is live between two Reset notifications.
        /// </summary>
        EventSubscriber subs = new EventSubscriber();

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public EcoObservableCollection(IEcoList<T> list)
        {
            this.list = list;
            subs.Receive += new EventHandler(subs_Receive);
            // Queued at construction, so the first Reset and the first subscription happen even if
            // the list never changes.
            DisplayQueue.Add(this); // always gets displayed
        }

        /// <summary>
        /// The first change notice re-queues the collection and cancels every subscription. Later
        /// changes before the next NotifyOnIdle cause no extra queueing, because NotifyOnIdle is
        /// what subscribes again.
        /// </summary>
        void subs_Receive(object sender, EventArgs e)
        {
            DisplayQueue.Add(this); // always gets displayed
            subs.CancelAllSubscriptions();
        }

        /// <summary>
        /// Count and Item[] are raised after the list changes, so a handler that reads Count here
        /// sees the new value. The new contents arrive with the idle Reset.
        /// </summary>
        public void Add(T item)
        {
            list.Add(item);
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");            
        }

        /// <summary>
        /// Raises Count and Item[] after clearing. IList.Clear further down forwards the same call
        /// with no notification.
        /// </summary>
        void ICollection<T>.Clear()
        {

            list.Clear();
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
        }

        public bool Contains(T item)
        {
            return list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return list.Count; }
        }

        public bool IsReadOnly
        {
            get { return list.IsReadOnly; }
        }

        /// <summary>
        /// Count and Item[] are raised even when the item was not found and result is false.
        /// </summary>
        public bool Remove(T item)
        {
            bool result = list.Remove(item);
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");            
            return result;
        }

        public int IndexOf(T item)
        {
            return list.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            list.Insert(index, item);
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");
        }

        /// <summary>
        /// The setter raises only Item[], because replacing an element leaves Count unchanged.
        /// </summary>
        public T this[int index]
        {
            get { return list[index]; }
            set
            {
                list[index] = value;
                OnPropertyChanged("Item[]");
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #region INotifyOnIdle Members

        /// <summary>
        /// Raises Reset before resubscribing. The sender is the wrapped list, not this collection,
        /// so handlers must not cast the sender back to this type. Subscribing happens even when no
        /// CollectionChanged handler is attached.
        /// </summary>
        void INotifyOnIdle.NotifyOnIdle()
        {
            if (CollectionChanged != null)
            {
                NotifyCollectionChangedEventArgs a = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                CollectionChanged(list, a);
            }
            (list.AsIObjectList as IElement).SubscribeToValue(subs.AsISubscriber);            
        }

        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Virtual so that subclasses can intercept every PropertyChanged raised by the generic
        /// mutators.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs     e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IList Members

        /// <summary>
        /// This member and the other explicit IList members cast the wrapped list to IList and
        /// forward to it, and they raise no PropertyChanged here.
        /// </summary>
        int IList.Add(object value)
        {
            return (list as IList).Add(value);
        }

        void IList.Clear()
        {
            (list as IList).Clear();
        }

        bool IList.Contains(object value)
        {
            return (list as IList).Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return (list as IList).IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            (list as IList).Insert(index, value);
        }

        bool IList.IsFixedSize
        {
            get { return (list as IList).IsFixedSize; }
        }

        bool IList.IsReadOnly
        {
            get { return (list as IList).IsReadOnly; }
        }

        void IList.Remove(object value)
        {
            (list as IList).Remove(value);
        }

        void IList.RemoveAt(int index)
        {
            (list as IList).RemoveAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return (list as IList)[index];
            }
            set
            {
                (list as IList)[index] = value;
            }
        }

        #endregion

        #region ICollection Members

        void ICollection.CopyTo(Array array, int index)
        {
            (list as ICollection).CopyTo(array, index);
        }

        int ICollection.Count
        {
            get { return list.Count; }            
        }

        /// <summary>
        /// Always reports unsynchronised. No locking is done anywhere in this class.
        /// </summary>
        bool ICollection.IsSynchronized
        {
            // we aren't synchronised when we are in silverlight!
            get { return false; }
        }

        /// <summary>
        /// SyncRoot is the wrapper itself, not the wrapped list.
        /// </summary>
        object ICollection.SyncRoot
        {
            get { return this; }
        }

        #endregion
    }
}
