using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Keeps the list of objects that have changes not yet saved.
	/// </summary>
	public interface IDirtyListService
	{
		/// <summary>
		/// The objects that are new, changed or deleted and not yet saved.
		/// </summary>
		IObjectList AllDirtyObjects();

		/// <summary>
		/// True when at least one object has changes not yet saved.
		/// </summary>
		bool HasDirtyObjects();
	}
}
