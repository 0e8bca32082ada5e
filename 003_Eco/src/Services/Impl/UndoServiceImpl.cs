/*
 * Exposes the named undo and redo lists of an UndoImpl and passes transaction calls on to it.
 * Undoing removes a block from the undo list, reverts it, and pushes the returned block, under the
 * same name, onto the redo list; redoing does the reverse. A name therefore moves between the two
 * lists, which is why uniqueness is checked in both. A block can be undone or redone only when
 * CanMoveBlock allows moving it to the top of its list.
 */
using System;
using System.Globalization;

namespace Eco.Services.Impl
{
	/// <summary>
	/// The IUndoService of an UndoImpl: the named blocks of its undo and redo lists, and its
	/// transactions.
	/// </summary>
	internal sealed class UndoServiceImpl : IUndoService
	{
		private const string c_DefaultBlockName = "UndoBlock";
		private readonly UndoImpl m_Owner;

		public UndoServiceImpl(UndoImpl owner)
		{
			m_Owner = owner;
		}

		public string GetUniqueBlockName(string suggestedName)
		{
			if (string.IsNullOrEmpty(suggestedName))
				suggestedName = c_DefaultBlockName;
			string name = suggestedName;
			// Example: if "UndoBlock" and "UndoBlock1" are both taken, the loop tries "UndoBlock1"
			// and then returns "UndoBlock2".
			for (int i = 1; m_Owner.Undos.IndexOf(name) >= 0 || m_Owner.Redos.IndexOf(name) >= 0; i++)
				name = suggestedName + i.ToString(CultureInfo.InvariantCulture);
			return name;
		}

		/// <summary>
		/// A block can be undone when no later block changes what it recorded again.
		/// </summary>
		public bool CanUndoBlock(string blockName)
		{
			int index = m_Owner.Undos.IndexOf(blockName);
			// The top block always passes, because its range holds only itself.
			return index >= 0 && m_Owner.Undos.CanMoveBlock(index, m_Owner.Undos.Count - 1);
		}

		public bool CanRedoBlock(string blockName)
		{
			int index = m_Owner.Redos.IndexOf(blockName);
			return index >= 0 && m_Owner.Redos.CanMoveBlock(index, m_Owner.Redos.Count - 1);
		}

		public void UndoLatest()
		{
			if (m_Owner.Undos.Top != null)
				UndoBlock(m_Owner.Undos.Top.Name);
		}

		public void RedoLatest()
		{
			if (m_Owner.Redos.Top != null)
				RedoBlock(m_Owner.Redos.Top.Name);
		}

		public void UndoBlock(string blockName)
		{
			m_Owner.EnsureUsable();
			UndoBlock block = m_Owner.Undos.Get(blockName);
			// For an unknown name, Get has already thrown ArgumentException before this check
			// runs.
			if (!CanUndoBlock(blockName))
				throw new InvalidOperationException(string.Format("The undo block {0} cannot be undone: a later block changes what it recorded", blockName));
			m_Owner.Undos.Remove(block);
			// The inverse block carries the same name, so RedoBlock with that name puts back the
			// values this call replaced.
			m_Owner.Redos.Push(m_Owner.Revert(block));
		}

		public void RedoBlock(string blockName)
		{
			m_Owner.EnsureUsable();
			UndoBlock block = m_Owner.Redos.Get(blockName);
			if (!CanRedoBlock(blockName))
				throw new InvalidOperationException(string.Format("The redo block {0} cannot be redone: a later block changes what it recorded", blockName));
			m_Owner.Redos.Remove(block);
			m_Owner.Undos.Push(m_Owner.Revert(block));
		}

		public void StartUndoBlock(string blockName)
		{
			if (string.IsNullOrEmpty(blockName))
				throw new ArgumentNullException("blockName");
			// Names must be unique across both lists, because a block keeps its name when it moves
			// from one list to the other.
			if (m_Owner.Undos.IndexOf(blockName) >= 0 || m_Owner.Redos.IndexOf(blockName) >= 0)
				throw new ArgumentException(string.Format("There is an undo block named {0} already", blockName), "blockName");
			m_Owner.Undos.Push(new UndoBlock(m_Owner, blockName));
		}

		public void StartUndoBlock()
		{
			// The generated name is already unique, so the check in the overload passes.
			StartUndoBlock(GetUniqueBlockName(c_DefaultBlockName));
		}

		public void ClearAllUndoBlocks()
		{
			m_Owner.Undos.Clear();
			m_Owner.Redos.Clear();
		}

		public IUndoBlockList UndoList
		{
			get { return m_Owner.Undos; }
		}

		public IUndoBlockList RedoList
		{
			get { return m_Owner.Redos; }
		}

		public void StartTransaction()
		{
			m_Owner.StartTransaction();
		}

		public void CommitTransaction()
		{
			m_Owner.EndTransaction(false);
		}

		public void RollbackTransaction()
		{
			// Only the innermost transaction is ended, and only its recorded entries are reverted.
			m_Owner.EndTransaction(true);
		}

		public bool IsInTransaction
		{
			get { return m_Owner.TransactionNesting > 0; }
		}

		public int TransactionNesting
		{
			get { return m_Owner.TransactionNesting; }
		}
	}
}
