using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Tells the state of objects and members: new, modified, deleted.
	/// </summary>
	public interface IStateService
	{
		/// <summary>
		/// True when the object has changes not yet saved: it is new, modified or deleted.
		/// </summary>
		bool IsDirty(IObject obj);

		/// <summary>
		/// True when the object was created in this EcoSpace and has not been saved yet.
		/// </summary>
		bool IsNew(IObject obj);
	}
}
