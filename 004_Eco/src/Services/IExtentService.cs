using System;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Services
{
	/// <summary>
	/// Gives all objects of a class, and reports objects added to or removed from a class.
	/// </summary>
	public interface IExtentService
	{
		/// <summary>
		/// All objects of the class and its subclasses, the stored ones included.
		/// </summary>
		IObjectList AllInstances(IClass umlClass);

		/// <summary>
		/// All objects of the class that maps to the .NET type.
		/// </summary>
		IObjectList AllInstances(Type type);

		/// <summary>
		/// All objects of the class of that name.
		/// </summary>
		IObjectList AllInstances(string className);

		/// <summary>
		/// All objects of the class that maps to T, as a typed list.
		/// </summary>
		IEcoList<T> AllInstances<T>() where T : class, IEcoObject;

		/// <summary>
		/// The objects of the class and its subclasses that the EcoSpace holds now; nothing is
		/// fetched.
		/// </summary>
		IObjectList AllLoadedInstances(IClass umlClass);

		/// <summary>
		/// The loaded objects of the class that maps to the .NET type.
		/// </summary>
		IObjectList AllLoadedInstances(Type type);

		/// <summary>
		/// The loaded objects of the class of that name.
		/// </summary>
		IObjectList AllLoadedInstances(string className);

		/// <summary>
		/// The loaded objects of the class that maps to T, as a typed list.
		/// </summary>
		IEcoList<T> AllLoadedInstances<T>() where T : class, IEcoObject;

		/// <summary>
		/// The subscriber is told of each object of the class, or of a subclass, that comes into
		/// existence.
		/// </summary>
		void SubscribeToObjectAdded(ISubscriber subscriber, IClass umlClass);

		/// <summary>
		/// As the IClass overload, for the class that maps to the .NET type.
		/// </summary>
		void SubscribeToObjectAdded(ISubscriber subscriber, Type type);

		/// <summary>
		/// As the IClass overload, for the class of that name.
		/// </summary>
		void SubscribeToObjectAdded(ISubscriber subscriber, string className);

		/// <summary>
		/// The subscriber is told of each object of the class, or of a subclass, that stops
		/// existing.
		/// </summary>
		void SubscribeToObjectRemoved(ISubscriber subscriber, IClass umlClass);

		/// <summary>
		/// As the IClass overload, for the class that maps to the .NET type.
		/// </summary>
		void SubscribeToObjectRemoved(ISubscriber subscriber, Type type);

		/// <summary>
		/// As the IClass overload, for the class of that name.
		/// </summary>
		void SubscribeToObjectRemoved(ISubscriber subscriber, string className);

		/// <summary>
		/// Forgets the extent of the class and of its superclasses; the next request builds them
		/// again.
		/// </summary>
		void Unload(IClass umlClass);
	}
}
