/*
 * Typed, mutable list view of a stored multi-valued association end for one object. The adapter
 * holds only the locator and the end's policy. Every list operation, read or write, is forwarded
 * to the policy together with the locator, so the policy decides ordering, read-only state and
 * validation. It implements INotifyCollectionChanged by subscribing to the policy's value-changed
 * notification while handlers are attached, and it turns each notification into a Reset event.
 * Enumeration uses MultiLinkAdapterEnumerator over the indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;

namespace Eco.Framework.Impl.Frontside
{
    public class FrontsideMultilinkAdapter<T> : IEcoList<T>, INotifyCollectionChanged where T : class, IEcoObject
    {
        #region contructor
        public FrontsideMultilinkAdapter(DefaultFrontsideLocator locator, MultAssociationEndFrontsidePolicy policy)
        {
            m_Locator = locator;
            m_Policy = policy;
        }

        #endregion

        #region fields
        private readonly DefaultFrontsideLocator m_Locator;
        private readonly MultAssociationEndFrontsidePolicy m_Policy;
        #endregion


        #region IObjectListProvideer Members
        public IObjectList AsIObjectList
        {
            // Each access builds a new ObjectListPropertyAdapter over the same locator and policy.
            get { return new ObjectListPropertyAdapter(m_Locator, m_Policy); }
        }
        #endregion  

        #region IList<T> Members
        public int IndexOf(T value)
        {
            return m_Policy.IndexOf(m_Locator, value);
        }
        public void Insert(int index, T value)
        {
            m_Policy.Insert(m_Locator, index, value);
        }
        public void Add(T value)
        {
            m_Policy.Add(m_Locator, value);
        }
        public bool Remove(T value)
        {
            // Remove(T) checks membership first, so it returns false for a missing element without
            // calling the policy. Remove(object) below forwards to the policy without this check.
            var listContainsValue = Contains(value);
            if (listContainsValue)
            {
                m_Policy.Remove(m_Locator, value);
            }
            return listContainsValue;
        }
        public bool Contains(T value)
        {
            return m_Policy.Contains(m_Locator, value);
        }
        public void CopyTo(T[] arr, int index)
        {
            if (arr == null)
                throw new ArgumentNullException("arr");

            // Only indexes that leave room for all Count elements pass. With a 4-slot array and 2
            // elements, index 0 to 2 are accepted.
            if (index < 0 || index > arr.Length - Count)
                throw new ArgumentOutOfRangeException("index");

            if (arr.Rank != 1)
                throw new ArgumentException("The dimensionality of the array is not valid", "arr");

            // Count and each this[i] go to the policy, so the count is requested again on every
            // pass of the loop.
            for (int i = 0; i < Count; i++)
                arr[i + index] = this[i];
        }

        #endregion

        #region IList Members
        public int Add(object value)
        {
            // Returns whatever int the policy's Add yields, as the result the IList contract
            // expects.
            return m_Policy.Add(m_Locator, value);
        }
        public void Clear()
        {
            m_Policy.Clear(m_Locator);
        }
        public bool Contains(object value)
        {
            return m_Policy.Contains(m_Locator, value);
        }
        public int IndexOf(object value)
        {
            return m_Policy.IndexOf(m_Locator, value);
        }
        public void Insert(int index, object value)
        {
            m_Policy.Insert(m_Locator, index, value);
        }
        public bool IsFixedSize
        {
            // The size counts as fixed exactly when the policy reports the list as read-only for
            // this locator.
            get { return IsReadOnly; }
         }
        public void Remove(object value)
        {
            m_Policy.Remove(m_Locator, value);
        }

        public void RemoveAt(int index)
        {
            object value = this[index];
            m_Policy.RemoveAt(m_Locator, index);
        }

        object IList.this[int index]
        {
            get { return m_Policy.GetItem(m_Locator, index); }
            set { m_Policy.SetItem(m_Locator, index, value); }
        }

        #endregion

        #region ICollection Members
        public void CopyTo(Array arr, int index)
        {
            // Copying to an untyped array goes through a typed temporary array, so Array.CopyTo
            // handles element conversion and throws on an incompatible target.
            T[] arr2 = new T[Count];
            this.CopyTo(arr2, 0);
            arr2.CopyTo(arr, index);
        }
        public int Count
        {
            get { return m_Policy.GetCount(m_Locator); }
        }
        public bool IsSynchronized
        {
            get { return false; }
        }
        public object SyncRoot
        {
            // Every adapter on the same locator shares the locator as its lock object.
            get { return m_Locator; }
        }
        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return new MultiLinkAdapterEnumerator<T>(this);

        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new MultiLinkAdapterEnumerator<T>(this);
        }

        #endregion

        #region IList<IEcoObject> Members

        public T this[int index]
        {
            get
            {
                // The policy returns object, so the cast throws InvalidCastException if the
                // element is not a T.
                return (T)m_Policy.GetItem(m_Locator, index);
            }
            set
            {
                m_Policy.SetItem(m_Locator, index, value);
            }
        }

        #endregion

        #region IEcoList<T> Members

        public bool IsReadOnly
        {
            get
            {
                return m_Policy.GetIsReadOnly(m_Locator);
            }
        }

        #endregion

        #region IEcoList<T> Members

        public IEcoServiceProvider ServiceProvider
        {
            get { return m_Policy.Owner.Owner.ServiceProvider; }
        }

        #endregion


        #region INotifyCollectionChanged Members

        void OnValueChanged_INotifyCollectionChanged(object sender, EventArgs e)
        {
            // Every value change is reported as Reset with no positions, so listeners must reread
            // the whole list instead of applying a delta.
            HandleINotifyCollectionChanged(sender, NotifyCollectionChangedAction.Reset, -1, -1);
        }

        private NotifyCollectionChangedEventHandler _collectionChanged;
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                // The policy subscription is made only when the first handler arrives and dropped
                // when the last one leaves. An adapter with no listeners therefore stays
                // unregistered with the policy.
                if (_collectionChanged == null)
                    m_Policy.AddValueChanged(m_Locator, OnValueChanged_INotifyCollectionChanged);
                _collectionChanged += value;
            }
            remove
            {
                _collectionChanged -= value;
                if (_collectionChanged == null)
                    m_Policy.RemoveValueChanged(m_Locator, OnValueChanged_INotifyCollectionChanged);
            }
        }

        private void HandleINotifyCollectionChanged(object o, NotifyCollectionChangedAction action, int newpos, int oldpos)
        {
            if (_collectionChanged != null)
            {
                // The cooker may return null, and then nothing is raised. The event's sender is
                // this adapter, not the original notifier.
                NotifyCollectionChangedEventArgs args = NotifyCollectionChangedArgumentCooker.Get(o, action, newpos, oldpos);
                if (args != null)
                    _collectionChanged(this, args);
            }
        }

        #endregion
        #region For debugging purposes really

        /// <summary>
        /// Builds a fresh List snapshot by enumerating the adapter, so each read queries the policy
        /// again for every element.
        /// </summary>
        private List<T> _DebugContents { get { return new List<T>(this); } }
        #endregion


    }
}
