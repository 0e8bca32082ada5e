/*
 * Builds constraints from the constraints modeled on each object's UML type, and is usable as a
 * designer component. For every modeled constraint it calls OnCreateConstraint, which lets
 * CreateConstraint subscribers supply an IConstraint and otherwise uses the default Constraint
 * class. The results are appended to the caller's list, and the list overloads loop over the
 * single-object ones.
 */
using System.Collections.Generic;
using System.Drawing;
using Eco.Globalization;
using Eco.Handles;
using System.ComponentModel;
using Eco.ObjectRepresentation;

namespace ValvoTix.EcoExtensions.Validation
{
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(ModeledConstraintProvider), "ValvoTix.EcoExtensions.Validation.ModeledConstraintProvider.bmp")]
	[LocalizableCategory(typeof(HandlesStringRes), "ComponentCategoryValvoTix")]
	public class ModeledConstraintProvider : Component, IConstraintProvider
	{
		public void GetConstraintsForObject(Eco.ObjectRepresentation.IObject instance, ref System.Collections.ArrayList constraints)
		{
			// Deleted objects contribute no constraints.
			if (!instance.Deleted)
			{
				for (int i = 0; i < instance.UmlType.Constraints.Count; ++i)
				{
					Eco.UmlRt.IConstraint c = instance.UmlType.Constraints[i];
					// With a handler attached, an empty constraint name or body makes
					// CreateConstraintArgs throw; with no handler, the default Constraint accepts
					// it.
					IConstraint constraint = OnCreateConstraint(instance, c.Name, c.Body.Body);
					constraints.Add(constraint);
				}
			}
		}

		public void GetConstraintsForObject(IObject instance, List<IConstraint> constraints)
		{
			if (!instance.Deleted)
			{
				for (int i = 0; i < instance.UmlType.Constraints.Count; ++i)
				{
					Eco.UmlRt.IConstraint c = instance.UmlType.Constraints[i];
					IConstraint constraint = OnCreateConstraint(instance, c.Name, c.Body.Body);
					constraints.Add(constraint);
				}
			}
		}

		public void GetConstraintsForObjects(Eco.ObjectRepresentation.IObjectList objectList, ref System.Collections.ArrayList constraints)
		{
			// Each object's constraints are appended to the same list, in object order.
			foreach (Eco.ObjectRepresentation.IObject instance in objectList)
				GetConstraintsForObject(instance, ref constraints);
		}

		public void GetConstraintsForObjects(IObjectList objectList, List<IConstraint> constraints)
		{
			foreach (IObject instance in objectList)
				GetConstraintsForObject(instance, constraints);
		}

		public event CreateConstraintHandler CreateConstraint;

		protected virtual IConstraint OnCreateConstraint(IObject instance, string name, string expression)
		{
			IConstraint constraint = null;
			
			// Copied to a local so that the null check and the call see the same delegate.
			CreateConstraintHandler createConstraint = this.CreateConstraint;
			if (createConstraint != null)
			{
				CreateConstraintArgs args = new CreateConstraintArgs(instance, name, expression);
				createConstraint(this, args);
				// All handlers share one args object, so the last handler to set Constraint
				// decides the result.
				constraint = args.Constraint;
			}
			
			if (constraint == null)
			{
				Constraint defaultConstraint = new Constraint();
				defaultConstraint.Instance = instance;
				defaultConstraint.Name = name;
				defaultConstraint.Expression = expression;
				constraint = defaultConstraint;
			}
			return constraint;
		}
	}
}
