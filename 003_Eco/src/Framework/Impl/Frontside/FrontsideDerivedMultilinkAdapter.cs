/*
 * Read-only typed list view of a derived multi-valued association, bound to one object's locator
 * and its derived-member policy. It holds no elements. Every read calls GetList, which asks the
 * policy for the derived value again, so Count, the indexers, Contains and IndexOf each see the
 * current derivation. Every mutating member throws InvalidOperationException. Enumeration goes
 * through MultiLinkAdapterEnumerator, which calls back into the indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Cache;

namespace Eco.Framework.Impl.Frontside
{
    public class FrontsideDerivedMultilinkAdapter<T> : IEcoList<T> where T : class, IEcoObject
    {
        #region contructor
        public FrontsideDerivedMultilinkAdapter(DefaultFrontsideLocator locator, DerivedMemberFrontsidePolicy policy)
        {
            m_Locator = locator;
            m_Policy = policy;
        }
        #endregion

        #region fields
        private readonly DefaultFrontsideLocator m_Locator;
        private readonly DerivedMemberFrontsidePolicy m_Policy;
        #endregion

        #region IList<T> Members
        public T this[int index]
        {
            // The element is cast to T, so a derivation that returns objects of another type fails
            // here with InvalidCastException.
            get { return (T) GetList()[index]; }
            
            set { throw new InvalidOperationException("derived association is read-only"); }
        }
        private IList GetList()
        {
            object o = m_Policy.GetDerivedValue(m_Locator);
            // A null derivation is treated as an empty list, so Count returns 0 instead of
            // failing.
            if (o == null) o = new List<object>();
            var res = o as IList;
            // Any result that is not an IList is rejected, with a message that names the feature's
            // owner and the feature.
            if (res == null)
                throw new InvalidOperationException(string.Format("Derivation of {0}.{1} failed. Didn't return an IList",
                    m_Policy.Feature.Owner.Name, m_Policy.Feature.Name));
            return res;
        }

       #endregion  

        #region IList<T> Members

        /// <summary>
        /// True: a derived list is computed, and its mutators throw.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public int Count
        {
            get { return GetList().Count; }
        }

        public object SyncRoot
        {
            // The locator serves as the lock object, so all adapters for the same locator share
            // it.
            get { return m_Locator; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public IObjectList AsIObjectList
        {
            // A new ObjectListPropertyAdapter is built on each access, over the same locator and
            // policy.
            get { return new ObjectListPropertyAdapter(m_Locator, m_Policy); }
        }

        #endregion

        #region IList Members

        public int Add(object value)
        {
            throw new InvalidOperationException("derived association is read-only");
        }

        public void Add(T value)
        {
            throw new InvalidOperationException("derived association is read-only");
        }

        public void Clear()
        {
            throw new InvalidOperationException("derived association is read-only");
        }

        public bool Contains(object value)
        {
            return InternalContains(value);
        }
        private bool InternalContains(object value)
        {
            return GetList().Contains(value);
        }
        public void CopyTo(Array arr, int index)
        {
            // Elements go into a typed temporary array first, so Array.CopyTo does the
            // element-type check and conversion into the untyped target and throws if they do not
            // fit.
            T[] arr2 = new T[Count];
            this.CopyTo(arr2, 0);
            arr2.CopyTo(arr, index);
        }
        public void CopyTo(T[] arr, int index)
        {
            if (arr == null)
                throw new ArgumentNullException("arr");

            // The check accepts exactly the positions where all Count elements fit. For a 5-slot
            // array and 3 elements, index 0 to 2 pass and 3 throws.
            if (index < 0 || index > arr.Length - Count)
                throw new ArgumentOutOfRangeException("index");

            if (arr.Rank != 1)
                throw new ArgumentException("The dimensionality of the array is not valid", "arr");

            // Count and this[i] each call GetList, so the derivation is requested again for the
            // loop bound and for every element copied.
            for (int i = 0; i < Count; i++)
                arr[i + index] = this[i];
        }
        object IList.this[int index]
        {
            get { return GetList()[index]; }
            set { throw new InvalidOperationException("derived association is read-only"); }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Both enumerators fix Count when they are created and then read elements one at a
            // time through this adapter's indexer.
            return new MultiLinkAdapterEnumerator<T>(this);
        }
        public IEnumerator<T> GetEnumerator()
        {
            return new MultiLinkAdapterEnumerator<T>(this);
        }

        #endregion

        #region IList<IEcoObject> Members

        public int IndexOf(object value)
        {
            return InternalIndexOf(value);
        }

        public int IndexOf(T value)
        {
            return InternalIndexOf(value);
        }

        public void Insert(int index, T value)
        {
            throw new InvalidOperationException("derived association is read-only");
        }

        public void Insert(int index, object value)
        {
            throw new InvalidOperationException("derived association is read-only");
        }
        private int InternalIndexOf(object value)
        {
            // Lookups run against a freshly fetched derived list, so results reflect the
            // derivation at the time of the call.
            return GetList().IndexOf(value);
        }
        public void Remove(object value)
        {
            throw new InvalidOperationException("derived association is read-only");
        }

        public bool Remove(T value)
        {
            throw new InvalidOperationException("derived association is read-only");
        }

        public void RemoveAt(int index)
        {
            throw new InvalidOperationException("derived association is read-only");
        }
        


        #endregion

        #region IList<IEcoObject> Members


        public bool Contains(T value)
        {
            return InternalContains(value);
        }

        #endregion

        #region IEcoList<T> Members

        public IEcoServiceProvider ServiceProvider
        {
            // The service provider is reached through the policy's owning class policy and that
            // policy's owner.
            get { return m_Policy.Owner.Owner.ServiceProvider; }
        }

        #endregion
    }
}
