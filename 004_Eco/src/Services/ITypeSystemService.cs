using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
	/// <summary>
	/// Gives the type system built from the model of an EcoSpace class. One is shared by every
	/// EcoSpace of that class.
	/// </summary>
	public interface ITypeSystemService
	{
		IEcoTypeSystem TypeSystem { get; }

		/// <summary>
		/// The services that need only the model and no EcoSpace, such as type-checking OCL.
		/// </summary>
		IEcoServiceProvider StaticEcoServices { get; }
	}
}
