namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// An element that holds a simple value (a primitive or an enumeration value).
	/// </summary>
	public interface IPrimitive : IElement
	{
	}
}
