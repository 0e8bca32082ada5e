using System.Collections.Generic;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework
{
	/// <summary>
	/// Maps between the cache's locators and the objects that the object representation hands
	/// out, one by one and as lists.
	/// </summary>
	public interface IObjectRepresentationProvider
	{
		/// <summary>
		/// The object that the locator stands for.
		/// </summary>
		IObjectInstance IObjectForLocator(Locator locator);

		/// <summary>
		/// The locator of the object.
		/// </summary>
		Locator LocatorForIObject(IObjectInstance obj);

		/// <summary>
		/// A list of the objects of the locators, typed by umlClass when it is not null.
		/// </summary>
		IObjectList LocatorCollectionToIObjectList(IEnumerable<Locator> locators, IClass umlClass);

		/// <summary>
		/// The locators of the objects; null entries and null instances are left out.
		/// </summary>
		IList<Locator> IObjectListToLocatorList<T>(IEnumerable<T> objectList) where T : IEcoObject;
	}
}
