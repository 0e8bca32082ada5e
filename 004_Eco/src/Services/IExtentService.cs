using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
	/// <summary>
	/// Gives all objects of a class, and reports objects added to or removed from a class.
	/// </summary>
	public interface IExtentService
	{
		/// <summary>
		/// All objects of the class and its subclasses.
		/// </summary>
		IObjectList AllInstances(IClass umlClass);
	}
}
