using System;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// The implicit end that leads from a class to the link objects of an association that has an
	/// association class. It is made for each role of the class, with the role's multiplicity and
	/// ordering, and it is not one of the class's declared features.
	/// </summary>
	public class AssociationEndToLinkObject : AssociationEndBase
	{
		readonly IAssociationEnd m_Role;

		public AssociationEndToLinkObject(string name, IAssociationEnd role, UmlClass owner)
			: base(owner, name)
		{
			m_Role = role;
			Multiplicity = role.Multiplicity;
			Ordering = role.Ordering;
			Visibility = role.Visibility;
			IsNavigable = true;
		}

		/// <summary>
		/// The role that the link objects stand for.
		/// </summary>
		public IAssociationEnd Role
		{
			get { return m_Role; }
		}

		public override AssociationEndKind AssociationEndKind
		{
			get { return AssociationEndKind.ToLinkObject; }
		}

		public override IAssociationEnd MainAssociationEnd
		{
			get { return m_Role; }
		}

		/// <summary>
		/// The link objects point at this end's owner, not the other way round.
		/// </summary>
		public override bool IsStoredInObject
		{
			get { return false; }
		}

		public override IAssociation Association
		{
			get { return m_Role.Association; }
		}

		/// <summary>
		/// The association class.
		/// </summary>
		public override IClassifier Type_
		{
			get { return m_Role.Association.AssociationClass; }
		}

		/// <summary>
		/// The inner link of the association class that leads back to the owner.
		/// </summary>
		public override IAssociationEnd OppositeEnd
		{
			get
			{
				IClass linkClass = m_Role.Association.AssociationClass;
				if (linkClass == null)
					return null;
				foreach (IStructuralFeature feature in linkClass.AllStructuralFeatures)
				{
					AssociationEndInnerLink innerLink = feature as AssociationEndInnerLink;
					if (innerLink != null && innerLink.End == m_Role.OppositeEnd)
						return innerLink;
				}
				return null;
			}
		}
	}
}
