using System.Collections;
using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.ObjectImplementation
{
	/// <summary>
	/// A typed list of objects, such as the value of a multi-valued association end.
	/// </summary>
	public interface IEcoList<T> : IList<T>, IList where T : class, IEcoObject
	{
		/// <summary>
		/// The same list, as a list of the framework's objects.
		/// </summary>
		IObjectList AsIObjectList { get; }

		/// <summary>
		/// The services of the EcoSpace that the list belongs to.
		/// </summary>
		IEcoServiceProvider ServiceProvider { get; }

		// The members that IList<T> and IList both declare, named once so that callers are not
		// left with an ambiguity.

		/// <summary>
		/// The number of objects.
		/// </summary>
		new int Count { get; }

		/// <summary>
		/// The object at index.
		/// </summary>
		new T this[int index] { get; set; }

		/// <summary>
		/// True when the list cannot be changed.
		/// </summary>
		new bool IsReadOnly { get; }

		/// <summary>
		/// Removes all objects.
		/// </summary>
		new void Clear();

		/// <summary>
		/// Removes the object at index.
		/// </summary>
		new void RemoveAt(int index);
	}
}
