/*
 * Index-based enumerator shared by both multilink adapters. It fixes the element count when it is
 * created and fetches that index from the adapter on each Current read. It therefore holds no
 * elements and does not detect changes made to the list during enumeration.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Eco.Framework.Impl.Frontside {
	/// <summary>
	/// Enumerator class for FrontsideMultilinkAdapter and FrontsideDerivedMultilinkAdapter
	/// </summary>
	public class MultiLinkAdapterEnumerator<T> : IEnumerator<T> {
		#region constructor
		public MultiLinkAdapterEnumerator(IList<T> Adapter) {
			m_Adapter = Adapter ;
			m_CurrentIndex = -1;
			// Count is read only here, so items added or removed later do not change how far
			// MoveNext goes.
			m_Count = Adapter.Count;
		}
		#endregion

        #region IEnumerator Members

        object IEnumerator.Current
		{
			get 
			{
				if (m_CurrentIndex < 0)
					throw new InvalidOperationException("Enumerator is positioned before first element") ;

				if (m_CurrentIndex > m_Count-1)
					throw new InvalidOperationException("Enumerator is positioned after last element") ;
				
				return m_Adapter[m_CurrentIndex];
			}
		}

		public T Current
		{
			get 
			{
				if (m_CurrentIndex < 0)
					throw new InvalidOperationException("Enumerator is positioned before first element") ;

				if (m_CurrentIndex > m_Count-1)
					throw new InvalidOperationException("Enumerator is positioned after last element") ;
					
				return m_Adapter[m_CurrentIndex];
			}
		}

		public bool MoveNext()
		{
            // With three elements, MoveNext returns true while moving to 0, 1 and 2, then returns
            // false at index 2, which leaves Current valid on the last item.
            if (m_CurrentIndex >= m_Count - 1)
                return false;
            m_CurrentIndex++;
            return true;
		}

		#endregion

        #region IEnumerator Members


        public void Reset()
		{
			// Rewinds to before the first element but keeps the count taken in the constructor.
			m_CurrentIndex = -1;
		}
		#endregion


        #region IDisposable Members
        public void Dispose()
		{
			m_Adapter = null;
		}

		#endregion

		#region fields
		private IList<T> m_Adapter = null;

		private int m_CurrentIndex = 0;
		private int m_Count = 0;
        #endregion
    }
}
