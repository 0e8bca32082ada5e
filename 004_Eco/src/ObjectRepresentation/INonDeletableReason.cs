using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Tells why an object may not be deleted.
	/// </summary>
	public interface INonDeletableReason
	{
		/// <summary>
		/// The object whose link stops the delete.
		/// </summary>
		IObjectInstance Obj { get; }

		/// <summary>
		/// The association end of that link.
		/// </summary>
		IAssociationEnd AssociationEnd { get; }
	}
}
