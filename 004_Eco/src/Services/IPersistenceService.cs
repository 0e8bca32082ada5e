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
	}
}
