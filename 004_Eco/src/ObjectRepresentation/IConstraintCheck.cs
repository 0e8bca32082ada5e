using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// The result of checking a constraint of the model on an object.
	/// </summary>
	public interface IConstraintCheck : IElement
	{
		/// <summary>
		/// The constraint that was checked.
		/// </summary>
		IConstraint Constraint { get; }

		/// <summary>
		/// The object it was checked on.
		/// </summary>
		IObjectInstance Subject { get; }
	}
}
