namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Two objects taken together, such as the link object and the object at the other end of an
	/// indirect link.
	/// </summary>
	public interface IObjectPair
	{
		/// <summary>
		/// The first object.
		/// </summary>
		IObject Obj1 { get; }

		/// <summary>
		/// The second object.
		/// </summary>
		IObject Obj2 { get; }
	}
}
