using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// A member of an object, as an element.
	/// </summary>
	public interface IProperty : IElement
	{
		/// <summary>
		/// The object, or other featured element, that the member belongs to.
		/// </summary>
		IFeatured Owner { get; }

		/// <summary>
		/// The feature of the model that the member is.
		/// </summary>
		IStructuralFeature StructuralFeature { get; }
	}
}
