namespace Eco.Services
{
	/// <summary>
	/// Records changes in undo blocks, and undoes and redoes them.
	/// </summary>
	public interface IUndoService
	{
		/// <summary>
		/// A block name not used by any undo or redo block: suggestedName itself, or suggestedName
		/// followed by a number.
		/// </summary>
		string GetUniqueBlockName(string suggestedName);

		/// <summary>
		/// True when the undo list holds a block of that name.
		/// </summary>
		bool CanUndoBlock(string blockName);

		/// <summary>
		/// True when the redo list holds a block of that name.
		/// </summary>
		bool CanRedoBlock(string blockName);

		/// <summary>
		/// Undoes the top block of the undo list.
		/// </summary>
		void UndoLatest();

		/// <summary>
		/// Redoes the top block of the redo list.
		/// </summary>
		void RedoLatest();

		/// <summary>
		/// Undoes the named block; its changes move to a block of the same name on the redo list.
		/// </summary>
		void UndoBlock(string blockName);

		/// <summary>
		/// Redoes the named block; its changes move back to the undo list.
		/// </summary>
		void RedoBlock(string blockName);

		/// <summary>
		/// Starts a new undo block of that name; the changes that follow are recorded in it.
		/// </summary>
		void StartUndoBlock(string blockName);

		/// <summary>
		/// Starts a new undo block with a generated name.
		/// </summary>
		void StartUndoBlock();

		/// <summary>
		/// Empties the undo and the redo list.
		/// </summary>
		void ClearAllUndoBlocks();

		/// <summary>
		/// The blocks that can be undone, the latest on top.
		/// </summary>
		IUndoBlockList UndoList { get; }

		/// <summary>
		/// The blocks that can be redone, the latest undone on top.
		/// </summary>
		IUndoBlockList RedoList { get; }

		/// <summary>
		/// Starts a transaction; transactions nest.
		/// </summary>
		void StartTransaction();

		/// <summary>
		/// Ends the innermost transaction and keeps its changes.
		/// </summary>
		void CommitTransaction();

		/// <summary>
		/// Ends the innermost transaction and undoes its changes.
		/// </summary>
		void RollbackTransaction();

		/// <summary>
		/// True while a transaction is running.
		/// </summary>
		bool IsInTransaction { get; }

		/// <summary>
		/// The number of transactions running, one inside the other.
		/// </summary>
		int TransactionNesting { get; }
	}
}
