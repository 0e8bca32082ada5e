using System;
using System.Reflection;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// A modeled association end, a member of its owner class that points to the class at the
	/// other side. It is added to the owner's features when it is created, and joined to its
	/// association by UmlAssociation.SetEnd.
	/// </summary>
	public class AssociationEndNormal : AssociationEndBase
	{
		UmlAssociation m_Association;
		IClass m_ClassOfOppositeEnd;
		PropertyInfo m_PropertyInfo;
		bool m_HasUserCode;

		public AssociationEndNormal(UmlClass owner, string name)
			: base(owner, name)
		{
			if (owner != null)
				owner.AddFeature(this);
		}

		public override IAssociation Association
		{
			get { return m_Association; }
		}

		/// <summary>
		/// Called by UmlAssociation.SetEnd.
		/// </summary>
		internal void SetAssociation(UmlAssociation association)
		{
			m_Association = association;
		}

		public override IAssociationEnd OppositeEnd
		{
			get
			{
				if (m_Association == null)
					return null;
				if (m_Association[0] == this)
					return m_Association[1];
				return m_Association[0];
			}
		}

		/// <summary>
		/// The class that the end points to: the type of the property that implements it, or, for
		/// an end made by the reader, the owner of the opposite end.
		/// </summary>
		public IClass ClassOfOppositeEnd
		{
			get
			{
				if (m_ClassOfOppositeEnd != null)
					return m_ClassOfOppositeEnd;
				IAssociationEnd opposite = OppositeEnd;
				return opposite != null ? opposite.Owner as IClass : null;
			}
			set { m_ClassOfOppositeEnd = value; }
		}

		/// <summary>
		/// The class given by the property type, or null when it was not given.
		/// </summary>
		internal IClass DeclaredClassOfOppositeEnd
		{
			get { return m_ClassOfOppositeEnd; }
		}

		public override IClassifier Type_
		{
			get { return ClassOfOppositeEnd; }
		}

		/// <summary>
		/// An end of a derived association is derived too.
		/// </summary>
		public override bool IsDerived
		{
			get { return base.IsDerived || (m_Association != null && m_Association.IsDerived); }
		}

		/// <summary>
		/// The property that implements the end, or null for a non-navigable end.
		/// </summary>
		public PropertyInfo PropertyInfo
		{
			get { return m_PropertyInfo; }
			set { m_PropertyInfo = value; }
		}

		/// <summary>
		/// Whether the property's code was written by hand rather than generated.
		/// </summary>
		public bool HasUserCode
		{
			get { return m_HasUserCode; }
			set { m_HasUserCode = value; }
		}
	}
}
