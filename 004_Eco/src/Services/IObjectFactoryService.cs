using System;
using System.Collections.Generic;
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
		IObjectInstance CreateNewObject(IClass umlClass);

		/// <summary>
		/// Creates a new object of the class that maps to the .NET type.
		/// </summary>
		IObjectInstance CreateNewObject(Type type);

		/// <summary>
		/// Creates a new object of the class of that name.
		/// </summary>
		IObjectInstance CreateNewObject(string className);

		/// <summary>
		/// Creates the link object of the association that links end1 and end2.
		/// </summary>
		IObjectInstance CreateNewLinkObject(IEcoObject end1, IEcoObject end2, IAssociation association);

		/// <summary>
		/// Creates the link object of the association class that maps to the .NET type, linking end1
		/// and end2; the result is the typed object.
		/// </summary>
		object CreateNewLinkObject(IEcoObject end1, IEcoObject end2, Type associationClass);

		/// <summary>
		/// Deletes the objects of the list, with their links.
		/// </summary>
		void DeleteObjects(IEnumerable<IEcoObject> list);
	}
}
