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
		/// Saves the objects to the persistent storage.
		/// </summary>
		void UpdateDatabaseWithList<T>(IEnumerable<T> objects) where T : IEcoObject;

		/// <summary>
		/// Forgets the fetched values of the stored objects, so that they are fetched again when
		/// read; their unsaved changes are lost. New objects are left alone.
		/// </summary>
		void Unload<T>(IEnumerable<T> objects) where T : IEcoObject;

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
		/// used, deleted objects are deleted. A change in conflict with this client's own takes the
		/// storage's value when keepRemoteInConflicts is set, else it stays pending in the change
		/// list. Needs a persistence mapper that supports sync.
		/// </summary>
		void Refresh(bool keepRemoteInConflicts);

		/// <summary>
		/// Applies the changes of other clients that are pending in the change list, each as its
		/// Action says.
		/// </summary>
		void ApplyAllChanges();

		/// <summary>
		/// True when the EcoSpace stores its objects through a persistence mapper.
		/// </summary>
		bool IsPersistent { get; }
	}
}
