using System.Collections;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// A collection of elements, itself an element (an OCL collection value, a multi-link...).
	/// </summary>
	public interface IElementCollection : IElement, ICollection
	{
		/// <summary>
		/// The element at index.
		/// </summary>
		IElement this[int index] { get; set; }

		/// <summary>
		/// The type of the collection.
		/// </summary>
		ICollectionType UmlCollectionType { get; }

		/// <summary>
		/// Adds value at the end.
		/// </summary>
		void Add(IElement value);

		/// <summary>
		/// Inserts value at index.
		/// </summary>
		void Insert(int index, IElement value);

		/// <summary>
		/// Removes the first element equal to value.
		/// </summary>
		void Remove(IElement value);

		/// <summary>
		/// Removes the element at index.
		/// </summary>
		void RemoveAt(int index);

		/// <summary>
		/// Removes all elements.
		/// </summary>
		void Clear();

		/// <summary>
		/// True when an element equal to value is in the collection.
		/// </summary>
		bool Contains(IElement value);

		/// <summary>
		/// The index of the first element equal to value, or -1.
		/// </summary>
		int IndexOf(IElement value);






		/// <summary>
		/// Makes sure the elements from fromIndex to toIndex are loaded.
		/// </summary>
		void EnsureRange(int fromIndex, int toIndex);
	}
}
