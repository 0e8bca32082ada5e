/*
 * Read-only view of a named OCL check on one model object.
 */
using Eco.ObjectRepresentation;

namespace ValvoTix.EcoExtensions.Validation
{
	public interface IConstraint
	{
		IObject Instance
		{ get; }

		string Name
		{ get;	}

		string Expression
		{ get; }

		bool IsValid
		{ get; }
	}
}
