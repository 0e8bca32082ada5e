using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Saves objects to, and fetches them from, the persistent storage.
	/// </summary>
	public interface IPersistenceService
	{
		/// <summary>
		/// True when the object's values have been fetched.
		/// </summary>
		bool IsLoaded(IObject obj);

		/// <summary>
		/// Fetches the objects of list from fromIndex to toIndex, both included, that are not
		/// loaded yet.
		/// </summary>
		void EnsureRange(IObjectList list, int fromIndex, int toIndex);

		/// <summary>
		/// Saves the objects of the list to the persistent storage.
		/// </summary>
		void UpdateDatabaseWithList(IObjectList list);

		/// <summary>
		/// Adds to the list the dirty objects that must be saved with those in it: those at the
		/// other end of their changed links, and theirs in turn.
		/// </summary>
		void EnsureEnclosure(IObjectList list);

		/// <summary>
		/// Drops the unsaved changes of the objects: a new object goes away, a changed or deleted
		/// one gets back the values it was fetched with.
		/// </summary>
		void DiscardChanges<T>(IEnumerable<T> objects) where T : IEcoObject;

		/// <summary>
		/// Reads what other clients have saved since the last call and applies it to the objects
		/// in memory that this client has not modified: changed members are read again when next
		/// used, deleted objects are deleted. Changes in conflict stay pending in the change list.
		/// Needs a persistence mapper that supports sync.
		/// </summary>
		void RetrieveChanges();
	}
}
