namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// The kinds of value an element holds.
	/// </summary>
	public enum ContentType
	{
		/// <summary>
		/// A simple value (a primitive or an enumeration value).
		/// </summary>
		Value,

		/// <summary>
		/// A simple value (a primitive or an enumeration value).
		/// </summary>
		Primitive = Value,

		/// <summary>
		/// A simple value, by the name the view models give it.
		/// </summary>
		Native = Value,

		/// <summary>
		/// A tuple.
		/// </summary>
		Tuple,

		/// <summary>
		/// A reference to an object (or to none).
		/// </summary>
		Object,

		/// <summary>
		/// A collection of elements.
		/// </summary>
		CollectionElement,

		/// <summary>
		/// An unordered collection of elements that may hold duplicates.
		/// </summary>
		Bag
	}
}
