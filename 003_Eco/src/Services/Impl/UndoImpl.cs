using System;
using System.Collections.Generic;

using Eco.Cache;
using Eco.Framework;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
	/// <summary>
	/// Undo and redo of the changes made through UndoableCache. Each change is recorded in the
	/// top block of the undo list (a block is started when there is none), and in every running
	/// transaction; undoing a block puts the recorded values back into Cache, the cache below the
	/// undoable one, and keeps the values it replaced as a redo block of the same name. A new
	/// change empties the redo list.
	/// </summary>
	public class UndoImpl : EcoSpacePartWithTypeSystem
	{
		private readonly UndoableCache m_UndoableCache;
		private readonly UndoServiceImpl m_UndoService;
		private readonly UndoBlockList m_Undos = new UndoBlockList();
		private readonly UndoBlockList m_Redos = new UndoBlockList();
		private readonly List<UndoBlock> m_Transactions = new List<UndoBlock>();
		private IObjectRepresentationProvider m_ObjectRepresentationProvider;
		/// <summary>
		/// True while recorded values are put back; those writes are not recorded again.
		/// </summary>
		private bool m_Reverting;

		public UndoImpl(IEcoTypeSystem typeSystem)
			: base(typeSystem)
		{
			m_UndoableCache = new UndoableCache(this);
			m_UndoService = new UndoServiceImpl(this);
		}

		/// <summary>
		/// The cache that the changes go to and that undo writes to.
		/// </summary>
		public ICache Cache
		{
			get { return m_UndoableCache.NextCache; }
			set { m_UndoableCache.NextCache = value; }
		}

		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get { return m_ObjectRepresentationProvider; }
			set { m_ObjectRepresentationProvider = value; }
		}

		/// <summary>
		/// The cache to write through so that the changes can be undone.
		/// </summary>
		public ICache UndoableCache
		{
			get { return m_UndoableCache; }
		}

		public IUndoService UndoService
		{
			get { return m_UndoService; }
		}

		internal UndoBlockList Undos
		{
			get { return m_Undos; }
		}

		internal UndoBlockList Redos
		{
			get { return m_Redos; }
		}

		internal int TransactionNesting
		{
			get { return m_Transactions.Count; }
		}

		protected override void DoActivate()
		{
			EnsurePropertySet(Cache, "Cache");
			EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
			m_UndoableCache.Activate();
		}

		protected override void DoDeactivate()
		{
			m_Undos.Clear();
			m_Redos.Clear();
			m_Transactions.Clear();
			m_UndoableCache.Deactivate();
		}

		internal void EnsureUsable()
		{
			EnsureActive();
		}

		/// <summary>
		/// Multi-valued association ends are not recorded: the cache changes them through the
		/// single ends opposite, which are. Derived members are computed, not changed.
		/// </summary>
		internal void RecordMember(Locator locator, IStructuralFeature feature)
		{
			if (m_Reverting || State != EcoSpacePartState.Active || feature.IsDerived)
				return;
			IAssociationEnd end = feature as IAssociationEnd;
			if (end != null && !end.Multiplicity.IsSingle)
				return;
			Record(new UndoEntry(locator, feature, Cache.GetCurrentValue(locator, feature)));
		}

		internal void RecordCreated(Locator locator)
		{
			if (m_Reverting || State != EcoSpacePartState.Active)
				return;
			Record(new UndoEntry(locator, ExistenceState.NonExisting));
		}

		internal void RecordExistence(Locator locator, ExistenceState newState)
		{
			if (m_Reverting || State != EcoSpacePartState.Active)
				return;
			ExistenceState oldState = Cache.GetExistenceState(locator);
			if (oldState != newState)
				Record(new UndoEntry(locator, oldState));
		}

		private void Record(UndoEntry entry)
		{
			foreach (UndoBlock transaction in m_Transactions)
				transaction.Record(entry);
			if (m_Undos.Top == null)
				m_Undos.Push(new UndoBlock(this, m_UndoService.GetUniqueBlockName(null)));
			m_Undos.Top.Record(entry);
			m_Redos.Clear();
		}

		/// <summary>
		/// Puts the values that block recorded back, the latest first, and returns the block of the
		/// values they replaced, under the same name: reverting that one redoes what this undid.
		/// </summary>
		internal UndoBlock Revert(UndoBlock block)
		{
			UndoBlock inverse = new UndoBlock(this, block.Name);
			m_Reverting = true;
			try
			{
				for (int i = block.Entries.Count; i-- > 0; )
				{
					UndoEntry entry = block.Entries[i];
					if (!Cache.Contains(entry.Locator))
						continue;
					inverse.Entries.Add(entry.Current(Cache));
					entry.Apply(Cache);
				}
			}
			finally
			{
				m_Reverting = false;
			}
			block.Changed();
			return inverse;
		}

		internal void StartTransaction()
		{
			EnsureActive();
			m_Transactions.Add(new UndoBlock(this, null));
		}

		/// <summary>
		/// Ends the innermost transaction; on rollback the values it recorded are put back. Its
		/// changes stay recorded in the running undo block and in the transactions it ran inside.
		/// </summary>
		internal void EndTransaction(bool rollback)
		{
			EnsureActive();
			if (m_Transactions.Count == 0)
				throw new InvalidOperationException("There is no transaction running");
			UndoBlock transaction = m_Transactions[m_Transactions.Count - 1];
			m_Transactions.RemoveAt(m_Transactions.Count - 1);
			if (rollback)
				Revert(transaction);
		}

		internal void Forget(Locator locator)
		{
			m_Undos.Forget(locator);
			m_Redos.Forget(locator);
			foreach (UndoBlock transaction in m_Transactions)
				transaction.Forget(locator);
		}

		/// <summary>
		/// Called when objects have been saved. A saved new object no longer goes back to not
		/// existing when its creation is undone: it is deleted, so that the deletion is saved. The
		/// blocks that recorded the saved objects tell their subscribers.
		/// </summary>
		public void ObjectsUpdated(object sender, LocatorCollectionEventArgs e)
		{
			if (e == null || e.Locators == null)
				return;
			foreach (UndoBlockList list in new UndoBlockList[] { m_Undos, m_Redos })
			{
				foreach (UndoBlock block in list.Blocks)
				{
					if (!block.Mentions(e.Locators))
						continue;
					for (int i = 0; i < block.Entries.Count; i++)
					{
						UndoEntry entry = block.Entries[i];
						if (entry.IsExistence && entry.ExistenceState == ExistenceState.NonExisting &&
							e.Locators.Contains(entry.Locator) && Cache.Contains(entry.Locator) &&
							Cache.GetExistenceState(entry.Locator) == ExistenceState.Existing)
							block.Entries[i] = new UndoEntry(entry.Locator, ExistenceState.Deleted);
					}
					block.Changed();
				}
			}
		}
	}
}
