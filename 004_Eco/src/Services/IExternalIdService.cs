using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Turns objects into ids that can be shown outside the EcoSpace, and back.
	/// </summary>
	public interface IExternalIdService
	{
		/// <summary>
		/// The external id of the object; the null reference, or null, has the id of null.
		/// </summary>
		string IdForObject(IObject obj);

		/// <summary>
		/// The object of the external id, or null for the id of null.
		/// </summary>
		IObject ObjectForId(string id);
	}
}
