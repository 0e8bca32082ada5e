using System.Collections.Generic;

namespace Eco.Services
{
	/// <summary>
	/// The undo blocks of an undo or a redo list, the oldest first and the top block last.
	/// </summary>
	public interface IUndoBlockList : IEnumerable<IUndoBlock>
	{
		/// <summary>
		/// The number of blocks.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// The block at index, 0 being the oldest.
		/// </summary>
		IUndoBlock this[int index] { get; }

		/// <summary>
		/// The block of that name, or null.
		/// </summary>
		IUndoBlock this[string blockName] { get; }

		/// <summary>
		/// The latest block, or null when the list is empty.
		/// </summary>
		IUndoBlock TopBlock { get; }

		/// <summary>
		/// The index of the block of that name, or -1.
		/// </summary>
		int IndexOf(string blockName);

		/// <summary>
		/// Removes the block of that name with its recorded changes.
		/// </summary>
		void RemoveBlock(string blockName);

		/// <summary>
		/// Moves the changes of the block sourceBlockName into destinationBlockName and removes
		/// the source block; a change both blocks record keeps the older recorded value.
		/// </summary>
		void MergeBlocks(string destinationBlockName, string sourceBlockName);

		/// <summary>
		/// True when the block at fromIndex can be moved to toIndex: no block passed on the way
		/// records a member that the moved block records too.
		/// </summary>
		bool CanMoveBlock(int fromIndex, int toIndex);

		/// <summary>
		/// Moves the block of that name on top of the list.
		/// </summary>
		void MoveToTop(string blockName);
	}
}
