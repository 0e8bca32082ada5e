using System.Collections.Generic;
using Eco.ObjectImplementation;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// A list of objects.
	/// </summary>
	public interface IObjectList : IEnumerable<IObjectInstance>
	{
		int Count { get; }

		/// <summary>
		/// The object at index.
		/// </summary>
		IObjectInstance this[int index] { get; }

		/// <summary>
		/// Adds the object at the end.
		/// </summary>
		void Add(IEcoObject value);

		/// <summary>
		/// True when the object is in the list.
		/// </summary>
		bool Contains(IObject value);

		/// <summary>
		/// The element at index, read without subscribing and without fetching.
		/// </summary>
		IElement InternalGet(int index);

		/// <summary>
		/// Removes the object at index.
		/// </summary>
		void RemoveAt(int index);

		/// <summary>
		/// A copy of the list, itself a list of objects.
		/// </summary>
		IElement CloneValue(bool readOnly);

		/// <summary>
		/// True when the list drops the objects that are deleted.
		/// </summary>
		bool RemoveDeletedObjects { get; set; }

		/// <summary>
		/// The list as a typed list of the objects of the model.
		/// </summary>
		IEcoList<T> GetAsEcoList<T>() where T : class, IEcoObject;
	}
}
