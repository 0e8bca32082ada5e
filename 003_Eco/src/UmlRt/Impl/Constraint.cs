using System;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// A constraint: a named OCL expression that must hold for the element's objects.
	/// </summary>
	public class Constraint : UmlRtElement, IConstraint
	{
		readonly OclExpression m_Body;
		readonly string m_Description;
		readonly bool m_IsGenerated;

		/// <param name="name">The name.</param>
		/// <param name="ocl">The OCL expression.</param>
		/// <param name="description">The description.</param>
		/// <param name="isGenerated">True for a constraint made by the type system, such as a
		/// multiplicity constraint.</param>
		public Constraint(string name, string ocl, string description, bool isGenerated)
			: base(name)
		{
			m_Body = new OclExpression(ocl);
			m_Description = description;
			m_IsGenerated = isGenerated;
		}

		protected override string GetUmlClassName()
		{
			return "Constraint";
		}

		public IActivity Body
		{
			get { return m_Body; }
		}

		public string Description
		{
			get { return m_Description; }
		}

		/// <summary>
		/// Whether the constraint was made by the type system rather than modeled.
		/// </summary>
		public bool IsGenerated
		{
			get { return m_IsGenerated; }
		}
	}
}
