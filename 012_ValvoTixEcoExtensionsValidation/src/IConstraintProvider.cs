/*
 * Collects constraints for one object or a list of objects by appending them to a caller-supplied
 * list, in either ArrayList or generic form.
 */
using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace ValvoTix.EcoExtensions.Validation
{
	public interface IConstraintProvider
	{
		void GetConstraintsForObject(IObject instance, ref System.Collections.ArrayList constraints);
		void GetConstraintsForObject(IObject instance, List<IConstraint> constraints);

		void GetConstraintsForObjects(IObjectList objectList, List<IConstraint> constraints);
		void GetConstraintsForObjects(IObjectList objectList, ref System.Collections.ArrayList constraints);
	}
}
