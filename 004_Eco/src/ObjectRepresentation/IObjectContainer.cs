using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Implemented by an element that holds one object of the model and knows its class.
	/// </summary>
	public interface IObjectContainer
	{
		/// <summary>
		/// The class of the object held.
		/// </summary>
		IClass UmlClass { get; }
	}
}
