using System;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// The implicit single end of an association class that leads from a link object to the object
	/// at one end of the association.
	/// </summary>
	public class AssociationEndInnerLink : AssociationEndBase
	{
		readonly IAssociation m_Association;
		readonly IAssociationEnd m_End;

		public AssociationEndInnerLink(UmlClass linkClass, IAssociation association, IAssociationEnd end, string name)
			: base(linkClass, name)
		{
			m_Association = association;
			m_End = end;
			Multiplicity = MultiplicityImpl.One;
			IsNavigable = true;
		}

		/// <summary>
		/// The association end whose class the link leads to.
		/// </summary>
		public IAssociationEnd End
		{
			get { return m_End; }
		}

		public override AssociationEndKind AssociationEndKind
		{
			get { return AssociationEndKind.InnerLink; }
		}

		/// <summary>
		/// The role the link leads along.
		/// </summary>
		public override IAssociationEnd MainAssociationEnd
		{
			get { return m_End; }
		}

		/// <summary>
		/// The link object always holds the objects it links.
		/// </summary>
		public override bool IsStoredInObject
		{
			get { return true; }
		}

		public override IAssociation Association
		{
			get { return m_Association; }
		}

		public override IClassifier Type_
		{
			get { return m_End.Type_; }
		}

		/// <summary>
		/// The link-object end of the class at the other side, made for the role opposite to End.
		/// </summary>
		public override IAssociationEnd OppositeEnd
		{
			get
			{
				IClass target = m_End.Type_ as IClass;
				if (target == null)
					return null;
				foreach (IStructuralFeature feature in target.AllStructuralFeatures)
				{
					AssociationEndToLinkObject linkEnd = feature as AssociationEndToLinkObject;
					if (linkEnd != null && linkEnd.Role == m_End.OppositeEnd)
						return linkEnd;
				}
				return null;
			}
		}
	}
}
