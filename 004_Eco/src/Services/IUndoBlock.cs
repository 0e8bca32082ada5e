using Eco.ObjectRepresentation;
using Eco.Subscription;

namespace Eco.Services
{
	/// <summary>
	/// The changes recorded between the start of one undo block and the start of the next.
	/// </summary>
	public interface IUndoBlock
	{
		/// <summary>
		/// The block's name, unique among the undo and redo blocks.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// True when the block has recorded at least one change.
		/// </summary>
		bool ContainsChanges { get; }

		/// <summary>
		/// The objects whose members or existence the block has recorded changes of.
		/// </summary>
		IObjectList GetChangedObjects();

		/// <summary>
		/// The subscriber is told when the block records a change or is undone.
		/// </summary>
		void Subscribe(ISubscriber subscriber);
	}
}
