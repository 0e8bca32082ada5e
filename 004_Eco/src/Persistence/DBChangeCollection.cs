/*
 * Holds the DBChange entries for a set of objects, in one of two forms: a list, which is the
 * serialized form, or a dictionary keyed by ObjectId, which is the working form. EnsuredHashTable
 * builds the dictionary from the list, and Strip turns it back into a list. Each conversion nulls
 * the other field, so at most one form is live at a time. Lookups, Add, Count and enumeration all
 * switch the collection to the dictionary form.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Eco.DataRepresentation;
using Eco.Support;

namespace Eco.Persistence
{
	[Serializable]
	[System.Runtime.Serialization.DataContract]
	public sealed class DBChangeCollection : IEnumerable
	{
		[System.Runtime.Serialization.DataMember]
		public List<DBChange> List
		{
			// The assigned list becomes the only source; any dictionary is dropped.
			set { m_List = value; m_Hashtable = null; }
			get
			{
				// Folds the dictionary back into the list so that readers and serialization see
				// every change.
				Strip();
				return m_List;
			}
		}

		/// <summary>
		/// This function simplifies this object to the bare minimum. This would typically be invoked right before serialization.
		/// </summary>
		public void Strip()
		{
			if (m_Hashtable != null)
			{
				// The order follows the dictionary's values, not the order in which entries were
				// added.
				m_List = new List<DBChange>(m_Hashtable.Values);
				m_Hashtable = null;
			}
		}

		private Dictionary<ObjectId, DBChange> EnsuredHashTable
		{
			get
			{
				if (m_Hashtable == null)
				{
					m_Hashtable = new Dictionary<ObjectId, DBChange>();
					if (m_List != null)
					{
						foreach (DBChange change in m_List)
							m_Hashtable.Add(change.ObjectId, change);
					}
					m_List = null;
				}
				return m_Hashtable;
			}
		}

		public DBChange this[ObjectId id]
		{
			get
			{
				DBChange change = null;
				// Reading a missing id creates and stores an empty DBChange, so a lookup also
				// inserts an entry and never returns null.
				if (!EnsuredHashTable.TryGetValue(id, out change))
				{
					change = new DBChange(id);
					Add(change);
				}
				return change;
			}
		}

		public DBChange GetEnsured(ObjectId id)
		{
			DBChange change = this[id];
			if (change == null)
			{
				change = new DBChange(id);
				EnsuredHashTable[id] = change;	// Don't want to return null ever!!!
			}
			return change;
		}

		public void Add(DBChange change)
		{
			if (change == null)
				throw new ArgumentNullException("change");

			// Throws an ArgumentException if a change with the same ObjectId is already held.
			EnsuredHashTable.Add(change.ObjectId, change);
		}

		public IEnumerator GetEnumerator()
		{
			return this.EnsuredHashTable.Values.GetEnumerator();
		}

		public int Count
		{
			get { return this.EnsuredHashTable.Count; }
		}

        [System.Runtime.Serialization.DataMember]
        public bool All
        {
            get { return m_All; }
            set { m_All = value; }
        }

		private List<DBChange> m_List;
		private Dictionary<ObjectId, DBChange> m_Hashtable;
        private bool m_All;
	}
}
