/*
 * Exposes the result of an OCL expression, evaluated on the owner's content, as a bindable list of
 * VMClass rows with one row per element. HandleDeriveAndSubscribe evaluates the expression and
 * subscribes to it, then passes the result to UpdateList. UpdateList rebuilds the element-to-row
 * map, reuses the rows of elements that were already present and reorders m_ItemList, raising
 * CollectionChanged for each step. Every read calls EnsureUptoDate first, so derivation is pulled
 * only when the list is read. Members that would change the list throw, because changes must be
 * made on the domain objects.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ObjectImplementation;
using System.Collections;
using Eco.UmlRt;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using Eco.Handles;
using System.Collections.Specialized;


namespace Eco.ViewModel.Runtime
{
	public class VMManyAssociation : VMAbstractMember, IList, INotifyCollectionChanged
	{
		#region Privates

      /// <summary>
      /// Maps each element of the current result to its row. On the next update this map is handed
      /// to InternalAddElement so that existing rows can be reused.
      /// </summary>
      protected Dictionary<IElement, VMClass> m_AllElementDictionary = new Dictionary<IElement, VMClass>();
		/// <summary>
		/// Holds the elements in result order, including repeats. Comparing its count with the
		/// dictionary's count is how repeated elements are detected.
		/// </summary>
		protected List<IElement> m_AllElementOrder = new List<IElement>();
		/// <summary>
		/// The rows that binding clients see, kept in step with the events raised on
		/// CollectionChanged.
		/// </summary>
		protected List<VMClass> m_ItemList = new List<VMClass>();

		/// <summary>
		/// One placeholder instance serves as the null row's key, so the null row's VMClass is
		/// reused across updates.
		/// </summary>
		protected IElement valueForNullRow = new NullElement();
		private readonly NullRowMode _nullRowMode;
      private readonly VMClassDescriptor _descriptorofitems;


		#endregion

		#region Constructor

		public VMManyAssociation(VMClass owner, string name, string expression, NullRowMode nullRowMode, VMClassDescriptor descriptorofitems)
			: base(owner, name, expression)
		{
			_nullRowMode = nullRowMode;
			_descriptorofitems = descriptorofitems;

         InitSubscription(); // Mark this member as waiting for validation - it will be validated when accessed (pull data)
		}
      
      public VMClassDescriptor Descriptorofitems
      {
         get { return _descriptorofitems; }
      }

		#endregion

		#region IUpointee Support

		internal string eNotSupportedMessage = "Not supported, act on domain objects directly instead, VM will follow";

		/// <summary>
		/// Swaps in fresh maps and keeps the old ones as a pool of reusable rows. It then changes
		/// m_ItemList in the smallest steps it can find, or resets it when a step-by-step change
		/// cannot be computed.
		/// </summary>
		private void UpdateList(IElement element)
		{
			Dictionary<IElement, VMClass> oldDictionary = m_AllElementDictionary;
			List<IElement> oldValueOrder = m_AllElementOrder;

			// The new map uses ElementEqualHash's comparer, so a matching element from the
			// previous result maps to the same key.
			m_AllElementDictionary = new Dictionary<IElement, VMClass>(ElementEqualHash.GenericEqualityComparer);
			m_AllElementOrder = new List<IElement>();

			IElementCollection collection = element as IElementCollection;
            // A null result or an empty collection yields only the null row, and none when the
            // mode is NotPresent. For example, an empty result in First mode gives one row.
            if (element == null || collection != null && collection.Count == 0)
			{
				if (_nullRowMode != NullRowMode.NotPresent)
					InternalAddElement(oldDictionary, valueForNullRow);
			}
			else
			{
				if (_nullRowMode == NullRowMode.First) InternalAddElement(oldDictionary, valueForNullRow);
            
                foreach (IElement el in collection)
				{
					InternalAddElement(oldDictionary, el);
				}
             if (_nullRowMode == NullRowMode.Last) InternalAddElement(oldDictionary, valueForNullRow);
			}

			// A repeated element (a bag or sequence), now or in the previous result, cannot be
			// diffed by key, so the rows are rebuilt in order and a reset is raised.
			if (m_AllElementOrder.Count != m_AllElementDictionary.Count || oldValueOrder.Count != oldDictionary.Count)
			{
				m_ItemList.Clear();
				// Repeated elements all map to the same row, so this list can hold one row several
				// times. For example, A,B,A gives three entries but only two distinct rows.
				m_ItemList.AddRange(m_AllElementOrder.Select(el => m_AllElementDictionary[el]));
				SignalCollectionChanged(null, NotifyCollectionChangedAction.Reset, -1, -1);
				return;
			}

			// Otherwise a reset is raised only when the result is empty and the list still held rows.
			if (m_AllElementDictionary.Count == 0 && m_ItemList.Count != 0)
			{
				m_ItemList.Clear();
				SignalCollectionChanged(null, NotifyCollectionChangedAction.Reset, -1, -1);
			}
		   else
		   {
            // Fast path for exactly one added element that is appended while every existing row
            // stays in place. For example, old A,B and new A,B,C give one Add of C's row at index
            // 2. If the new element is not last, a position check fails and the general path runs.
            if (m_AllElementDictionary.Count == oldDictionary.Count + 1)
            {
               bool shortcut = true;
               for (int ii = 0; ii < m_ItemList.Count; ii++)
               {
                  if (!Object.ReferenceEquals(m_ItemList[ii], m_AllElementDictionary[m_AllElementOrder[ii]]))
                  {
                     shortcut = false;
                     break;
                  }
               }
               if (shortcut)
               {
                  var ix = m_AllElementOrder.Count() - 1;
                  m_ItemList.Add(m_AllElementDictionary[m_AllElementOrder[ix]]);

                  SignalCollectionChanged(m_AllElementDictionary[m_AllElementOrder[ix]], NotifyCollectionChangedAction.Add, ix, -1);
                  return;
               }
            }

            // New rows are inserted at their target index. Keys that are found are removed from
            // oldDictionary, so the entries left over are the rows to drop.
            for (int i = 0; i < m_AllElementOrder.Count; i++)
            {
               IElement newKey = m_AllElementOrder[i];
               if (!oldDictionary.ContainsKey(newKey))
               {
                  m_ItemList.Insert(i, m_AllElementDictionary[newKey]);
                  SignalCollectionChanged(m_AllElementDictionary[newKey], NotifyCollectionChangedAction.Add, i, -1);
               }
               else
               {
                  oldDictionary.Remove(newKey);
               }
            }
            // Rows still in oldDictionary have left the result. Each one is looked up at its
            // current position and removed there.
            foreach (VMClass vmc in oldDictionary.Values)
            {
               VMClass removedElement = vmc;
               int ii = m_ItemList.IndexOf(removedElement);
               m_ItemList.RemoveAt(ii);
               SignalCollectionChanged(removedElement, NotifyCollectionChangedAction.Remove, ii, -1);
            }

            // Last pass moves reused rows into place from the end backwards; each move is reported
            // as a Remove at the old index followed by an Add at the new index.
            for (int i = m_AllElementOrder.Count() - 1; i >= 0; i--)
            {
               VMClass vmc = m_AllElementDictionary[m_AllElementOrder[i]];
               // A row that is already at its target index needs no move. For example, old A,B and
               // new B,A: at i=1 the row of A moves from 0 to 1, and then B is in place at 0.
               if (m_ItemList.Count > i && Object.ReferenceEquals(m_ItemList[i], vmc))
                  continue;

               int oldi = m_ItemList.IndexOf(vmc);

               m_ItemList.RemoveAt(oldi);
               SignalCollectionChanged(vmc, NotifyCollectionChangedAction.Remove, oldi, -1);
               m_ItemList.Insert(i, vmc);
               SignalCollectionChanged(vmc, NotifyCollectionChangedAction.Add, i, -1);
            }
         }
		}

		/// <summary>
		/// Builds and raises the event only when someone has subscribed. An Add or Remove also
		/// reports Count and Item[] as changed before the event fires. A Reset carries no item. Any
		/// other action is rejected.
		/// </summary>
		private void SignalCollectionChanged(VMClass vmc, NotifyCollectionChangedAction action, int newpos, int oldpos)
		{
			if (CollectionChanged != null)
			{
				NotifyCollectionChangedEventArgs args = null;
				if (action == NotifyCollectionChangedAction.Reset)
					args = new NotifyCollectionChangedEventArgs(action);
				else if (action == NotifyCollectionChangedAction.Add || action == NotifyCollectionChangedAction.Remove)
				{
					OnPropertyChanged("Count");
					OnPropertyChanged("Item[]");
					args = new NotifyCollectionChangedEventArgs(action, vmc, newpos);
				}
				else
					throw new Exception("NotifyCollectionChangedAction not supported");

				try
				{
               CollectionChanged(this, args);
				}
				catch
				{ /* a client that hanged up without unsubscribing  */ }
			}
		}

		/// <summary>
		/// Reuses the row from the previous result when the element was present there, and
		/// otherwise creates one through the descriptor. When an element repeats, its last stored
		/// row is the one kept.
		/// </summary>
		private void InternalAddElement(Dictionary<IElement, VMClass> oldDictionary, IElement el)
		{
			VMClass newValue;
			if (!oldDictionary.TryGetValue(el, out newValue))
            newValue = _descriptorofitems.CreateInstance(Owner, el);

			m_AllElementDictionary[el] = newValue;
			m_AllElementOrder.Add(el);
		}

		/// <summary>
		/// Evaluates only when the owner has content, that content is not the null row, and an OCL
		/// service is available. Otherwise the list is rebuilt from null, which leaves at most the
		/// null row. The owner is then told that this member changed.
		/// </summary>
		protected override void HandleDeriveAndSubscribe()
		{
			IElement _result = null;

			IOclService ocl = EcoServiceHelper.GetOclService(Owner.Sp);
			if (Owner.Content != null && ocl != null && !(Owner.Content is NullElement))
            _result = ocl.EvaluateAndSubscribe(Owner.Content, Owner.Variables, Expression, Subs.AsISubscriber, Subs.AsISubscriber);
			else
				_result = null;

         UpdateList(_result);
			Owner.OnPropertyChanged(Name);
      }
		#endregion

		#region INotifyCollectionChanged Members

      public event NotifyCollectionChangedEventHandler CollectionChanged;

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Each read brings the list up to date before it touches m_ItemList.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			EnsureUptoDate();
      return m_ItemList.GetEnumerator();
		}

		#endregion

		#region IList Members

		/// <summary>
		/// Adding, clearing, inserting and removing all throw eNotSupportedMessage.
		/// </summary>
		int IList.Add(object value)
		{
			throw new Exception(eNotSupportedMessage);
		}


		void IList.Clear()
		{
		  throw new Exception(eNotSupportedMessage);
		}


      bool IList.Contains(object value)
		{
         EnsureUptoDate();
         return ((IList)m_ItemList).Contains(value);
		}

      int IList.IndexOf(object value)
      {
         EnsureUptoDate();
         return ((IList)m_ItemList).IndexOf(value);
      }

      void IList.Insert(int index, object value)
      {
         throw new Exception(eNotSupportedMessage);
      }

      bool IList.IsFixedSize
      {
         get { return false; }
      }

      bool IList.IsReadOnly
      {
         get { return true; }  // Force adapt to domain objects
      }

		void IList.Remove(object value)
		{
		  throw new Exception(eNotSupportedMessage);
		}

      void IList.RemoveAt(int index)
      {
         throw new Exception(eNotSupportedMessage);
      }

      object IList.this[int index]
      {
         get
         {
            EnsureUptoDate();
            return m_ItemList[index];
         }
         set
         {
            EnsureUptoDate();
            m_ItemList[index] = value as VMClass;
         }
      }

      #endregion
      #region ICollection Members

		void ICollection.CopyTo(Array array, int index)
		{
         EnsureUptoDate();
         ((ICollection)m_ItemList).CopyTo(array, index);
		}

		int ICollection.Count
		{
			get
			{
            EnsureUptoDate();
            return m_ItemList.Count;
			}
		}

      bool ICollection.IsSynchronized
      {
         get { return false; }
      }

      /// <summary>
      /// The list itself serves as its own sync root.
      /// </summary>
      object ICollection.SyncRoot
      {
         get { return this; }
      }

      #endregion
	}

   /// <summary>
   /// Presents the same m_ItemList as a typed list, casting each row to T when it is read.
   /// </summary>
   public class VMManyAssociation<T> : VMManyAssociation, IList<T> where T : VMClass
   {
      public VMManyAssociation(VMClass owner, string name, string expression, NullRowMode nullRowMode, VMClassDescriptor descriptorofitems) : base(owner, name, expression, nullRowMode, descriptorofitems)
      {
      }

      #region ICollection<T> Members

      public void Add(T item)
      {
         throw new Exception(eNotSupportedMessage);
      }

      void ICollection<T>.Clear()
      {
         throw new Exception(eNotSupportedMessage);
      }

      public bool Contains(T item)
      {
         EnsureUptoDate();
         return m_ItemList.Contains(item as VMClass);
      }

      public void CopyTo(T[] array, int arrayIndex)
      {
         EnsureUptoDate();
         VMClass[] avmc = array as VMClass[];
         m_ItemList.CopyTo(avmc, arrayIndex);
      }

      public int Count
      {
          get
          {
              EnsureUptoDate();
              return m_ItemList.Count;
          }
      }

      public bool IsReadOnly
      {
         get { return true; } // Force adapt to domain objects
      }

      public bool Remove(T item)
      {
         throw new Exception(eNotSupportedMessage);
      }

      #endregion

      #region IEnumerable<T> Members

      public IEnumerator<T> GetEnumerator()
      {
         EnsureUptoDate();
         // Wraps the untyped row enumerator so that callers get T values.
         return new ObjectEnumeratorAdapter<T>(m_ItemList.GetEnumerator());
      }

      #endregion

      #region IList<T> Members

      int IList<T>.IndexOf(T item)
      {
         EnsureUptoDate();
         return m_ItemList.IndexOf(item as VMClass);
      }

      void IList<T>.Insert(int index, T item)
      {
         throw new Exception(eNotSupportedMessage);
      }

      void IList<T>.RemoveAt(int index)
      {
         throw new Exception(eNotSupportedMessage);
      }

      T IList<T>.this[int index]
      {
         get
         {
            EnsureUptoDate();
            return (T)m_ItemList[index];
         }
         set
         {
            EnsureUptoDate();
            throw new Exception(eNotSupportedMessage);
         }
      }

      #endregion
   }
}
