namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// A list of objects.
	/// </summary>
	public interface IObjectList
	{
		int Count { get; }

		/// <summary>
		/// The object at index.
		/// </summary>
		IObjectInstance this[int index] { get; }

		/// <summary>
		/// Adds the object at the end.
		/// </summary>
		void Add(IObject value);
	}
}
