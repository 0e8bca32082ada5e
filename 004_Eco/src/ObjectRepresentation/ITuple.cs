using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// An element that holds a tuple: named parts, each an element.
	/// </summary>
	public interface ITuple : IElement, IFeatured
	{
		/// <summary>
		/// The type of the tuple.
		/// </summary>
		ITupleType UmlTupleType { get; }
	}
}
