/*
 * Keeps the undo or redo blocks of an UndoImpl in one list, oldest first, so the top block is the
 * last element. Name lookups return the first block with that name. MergeBlocks and MoveToTop
 * rearrange blocks but keep, for each slot, the value recorded before the earliest change.
 * CanMoveBlock refuses a move past any block that records the same slot. Forget drops an object's
 * entries from every block.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Eco.Cache;

namespace Eco.Services.Impl
{
	/// <summary>
	/// The undo or the redo list of an UndoImpl: blocks by age, the top block last.
	/// </summary>
	internal sealed class UndoBlockList : IUndoBlockList
	{
		private readonly List<UndoBlock> m_Blocks = new List<UndoBlock>();

		public int Count
		{
			get { return m_Blocks.Count; }
		}

		public IUndoBlock this[int index]
		{
			get { return m_Blocks[index]; }
		}

		public IUndoBlock this[string blockName]
		{
			get { return Find(blockName); }
		}

		public IUndoBlock TopBlock
		{
			get { return Top; }
		}

		internal UndoBlock Top
		{
			// Null on an empty list; UndoImpl.Record relies on this to start a new block.
			get { return m_Blocks.Count == 0 ? null : m_Blocks[m_Blocks.Count - 1]; }
		}

		internal UndoBlock Find(string blockName)
		{
			int index = IndexOf(blockName);
			return index < 0 ? null : m_Blocks[index];
		}

		internal UndoBlock Get(string blockName)
		{
			UndoBlock block = Find(blockName);
			if (block == null)
				throw new ArgumentException(string.Format("There is no undo block named {0}", blockName), "blockName");
			return block;
		}

		public int IndexOf(string blockName)
		{
			// Returns -1 when no block has the name.
			return m_Blocks.FindIndex(b => b.Name == blockName);
		}

		internal void Push(UndoBlock block)
		{
			m_Blocks.Add(block);
		}

		internal void Remove(UndoBlock block)
		{
			m_Blocks.Remove(block);
		}

		internal void Clear()
		{
			m_Blocks.Clear();
		}

		public void RemoveBlock(string blockName)
		{
			m_Blocks.Remove(Get(blockName));
		}

		/// <summary>
		/// The entries of the source are added to the destination; where both record a slot, the
		/// value of the older block is the one kept.
		/// </summary>
		public void MergeBlocks(string destinationBlockName, string sourceBlockName)
		{
			UndoBlock destination = Get(destinationBlockName);
			UndoBlock source = Get(sourceBlockName);
			if (destination == source)
				return;
			// Example: with blocks [A, B, C], merging source A into destination C gives index 0 <
			// 2. A's entries are placed first, and C's entries are added only for slots that A
			// does not hold.
			if (m_Blocks.IndexOf(source) < m_Blocks.IndexOf(destination))
			{
				// The source is older: its values replace those of the destination.
				List<UndoEntry> merged = new List<UndoEntry>(source.Entries);
				foreach (UndoEntry e in destination.Entries)
				{
					if (!merged.Exists(m => m.SameSlot(e)))
						merged.Add(e);
				}
				// Entries are replaced in place, so C keeps its position and name.
				destination.Entries.Clear();
				destination.Entries.AddRange(merged);
				destination.Changed();
			}
			else
			{
				// Here the destination is older. Record skips slots the destination already holds,
				// so its older values win.
				foreach (UndoEntry e in source.Entries)
					destination.Record(e);
			}
			m_Blocks.Remove(source);
		}

		public bool CanMoveBlock(int fromIndex, int toIndex)
		{
			if (fromIndex < 0 || fromIndex >= Count || toIndex < 0 || toIndex >= Count)
				return false;
			UndoBlock moved = m_Blocks[fromIndex];
			int low = Math.Min(fromIndex, toIndex);
			int high = Math.Max(fromIndex, toIndex);
			// Example: moving index 1 to the top of four blocks checks blocks 2 and 3. If either
			// records a slot that block 1 holds, the move is refused.
			for (int i = low; i <= high; i++)
			{
				if (i != fromIndex && m_Blocks[i].Overlaps(moved))
					return false;
			}
			return true;
		}

		public void MoveToTop(string blockName)
		{
			UndoBlock block = Get(blockName);
			int index = m_Blocks.IndexOf(block);
			if (!CanMoveBlock(index, Count - 1))
				throw new InvalidOperationException(string.Format("The undo block {0} records changes that a later block changes again, so it cannot be moved on top", blockName));
			m_Blocks.Remove(block);
			// Remove followed by Add makes the block the last element, so it becomes Top.
			m_Blocks.Add(block);
		}

		internal void Forget(Locator locator)
		{
			foreach (UndoBlock block in m_Blocks)
				block.Forget(locator);
		}

		internal IEnumerable<UndoBlock> Blocks
		{
			get { return m_Blocks; }
		}

		public IEnumerator<IUndoBlock> GetEnumerator()
		{
			foreach (UndoBlock block in m_Blocks)
				yield return block;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
