/*
 * A primitive constant that also remembers the constraint and the object instance it belongs to,
 * and exposes both through IConstraintCheck. A read-only clone returns this same instance. A
 * writable clone becomes a plain PrimitiveVariableImpl and drops the constraint and subject.
 * Equality needs an equal value plus the same constraint and subject references.
 */
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary />
	public sealed class ConstraintConstImpl : PrimitiveImpl, IConstraintCheck
	{
		/// <summary />
		public ConstraintConstImpl(IElementImplContext elementImplContext, IDataType umlType, object initialValue, IConstraint constraint, IObjectInstance subject)
			: base(elementImplContext, umlType, initialValue)
		{
			this.m_Constraint = constraint;
			this.m_Subject = subject;
		}

		/// <summary />
		public override bool ReadOnly
		{
			get { return true; }
		}

		#region IConstraintCheck Members

		/// <summary />
		IConstraint IConstraintCheck.Constraint
		{
			get { return m_Constraint; }
		}

		/// <summary />
		IObjectInstance IConstraintCheck.Subject
		{
			get { return m_Subject; }
		}

		#endregion

		/// <summary />
		readonly IConstraint m_Constraint;
		/// <summary />
		readonly IObjectInstance m_Subject;

		/// <summary />
		public override IElement CloneValue(bool readOnly)
		{
			// ReadOnly is always true here and the AsObject setter rejects writes, so a read-only
			// clone can share this instance.
			if (readOnly)
				return this;
			else
				return new Impl.PrimitiveVariableImpl(ElementImplContext, this.UmlDataType, this.AsObject);
		}

		/// <summary />
		public override bool IsEqual(IElement element)
		{
			if (base.IsEqual(element) == false)
				return false;
			ConstraintConstImpl oe = element as ConstraintConstImpl;
			if (oe == null)
				return false;
			// Constraint and subject are compared by reference, so two constants with equal values
			// but different constraint or subject objects are not equal.
			if (oe.m_Constraint != this.m_Constraint)
				return false;
			if (oe.m_Subject != this.m_Subject)
				return false;
			return true;
		}
	}
}
