using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Gives access to earlier versions of objects in a versioned store.
	/// </summary>
	public interface IVersionService
	{
		/// <summary>
		/// The version that the objects of the EcoSpace show, the current one.
		/// </summary>
		int CurrentVersion { get; }

		/// <summary>
		/// The version that the element shows; CurrentVersion for the objects of the EcoSpace.
		/// </summary>
		int ElementVersion(IElement element);
	}
}
