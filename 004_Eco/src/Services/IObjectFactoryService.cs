using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
	/// <summary>
	/// Creates and deletes objects of the model.
	/// </summary>
	public interface IObjectFactoryService
	{
		/// <summary>
		/// Creates a new object of the class.
		/// </summary>
		IObject CreateNewObject(IClass umlClass);
	}
}
