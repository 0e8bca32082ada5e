/*
 * Steps through a CacheMultilinkAdapter by position, starting before index 0. It re-reads the
 * adapter's Count on each MoveNext, so it reflects the list as it is at each step.
 */
using System.Collections;

namespace Eco.Framework.Impl
{
	public class CacheMultilinkEnumerator: IEnumerator
	{
		public CacheMultilinkEnumerator(CacheMultilinkAdapter adapter){m_Adapter=adapter;}
		private readonly CacheMultilinkAdapter m_Adapter;

		#region IEnumerator Members

		private int m_Index=-1;	

		public object Current
		{
			get {return m_Adapter[m_Index];}
		}

		public bool MoveNext()
		{
			m_Index++;
			return (m_Index < m_Adapter.Count);
		}

		public void Reset()
		{
			m_Index=-1;
		}

		#endregion
	}
}
