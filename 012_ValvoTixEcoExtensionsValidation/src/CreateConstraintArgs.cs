/*
 * Carries one constraint request from ModeledConstraintProvider to its CreateConstraint handlers,
 * which may put their own IConstraint into Constraint.
 */
using System;
using Eco.UmlRt;
using Eco.ObjectRepresentation;

namespace ValvoTix.EcoExtensions.Validation
{
	public delegate void CreateConstraintHandler (object sender, CreateConstraintArgs e);

	public class CreateConstraintArgs : EventArgs
	{
		public readonly IObject Instance;
		public readonly string Name;
		public readonly string Expression;
		/// <summary>
		/// If this is still null after the handlers run, the provider falls back to a default
		/// Constraint.
		/// </summary>
		public IConstraint Constraint = null;
		
		public CreateConstraintArgs(IObject instance, string name, string expression)
		{
			// All three checks run before any field is set.
			if (instance == null)
				throw new ArgumentNullException("Instance cannot be null");
			// Empty strings are rejected in the same way as null.
			if (name == null || name == "")
				throw new ArgumentNullException("Name cannot be null");
			if (expression == null || expression == "")
				throw new ArgumentNullException("Expression cannot be null");
			
			Instance = instance;
			Name = name;
			Expression = expression;
		}
	}
}
