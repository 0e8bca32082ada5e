using System;
using System.Text;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Base of association ends: the modeled ends, and the ends that the type system adds for
	/// association classes.
	/// </summary>
	public abstract class AssociationEndBase : StructuralFeature, IAssociationEnd
	{
		bool m_IsNavigable = true;
		OrderingKind m_Ordering = OrderingKind.Unordered;
		AggregationKind m_Aggregation = AggregationKind.None;
		ChangeableKind m_Changeability = ChangeableKind.Changeable;

		protected AssociationEndBase(IClassifier owner, string name)
			: base(owner, name)
		{
		}

		protected override string GetUmlClassName()
		{
			return "AssociationEnd";
		}

		public override FeatureType FeatureType
		{
			get { return FeatureType.AssociationEnd; }
		}

		public abstract IAssociation Association { get; }

		public abstract IAssociationEnd OppositeEnd { get; }

		public bool IsNavigable
		{
			get { return m_IsNavigable; }
			set { m_IsNavigable = value; }
		}

		public OrderingKind Ordering
		{
			get { return m_Ordering; }
			set { m_Ordering = value; }
		}

		public AggregationKind Aggregation
		{
			get { return m_Aggregation; }
			set { m_Aggregation = value; }
		}

		public ChangeableKind Changeability
		{
			get { return m_Changeability; }
			set { m_Changeability = value; }
		}

		/// <summary>
		/// The class at this end, that is the type of the end.
		/// </summary>
		public IClass Class_
		{
			get { return Type_ as IClass; }
		}

		/// <summary>
		/// The presentation from the Eco.Presentation tagged value, falling back to the modeled
		/// name.
		/// </summary>
		public string Presentation
		{
			get
			{
				string result = EcoTaggedValues.Presentation.GetValue(TaggedValues, "");
				if (string.IsNullOrEmpty(result))
					result = ModeledName;
				return result;
			}
		}

		/// <summary>
		/// A modeled end; the ends added for association classes override this.
		/// </summary>
		public virtual AssociationEndKind AssociationEndKind
		{
			get { return AssociationEndKind.None; }
		}

		/// <summary>
		/// From the Eco.DefaultRegionMode tagged value; Default when the end has none.
		/// </summary>
		public AssociationEndDefaultRegionMode DefaultRegionMode
		{
			get { return EcoTaggedValues.DefaultRegionMode.GetValue(TaggedValues, AssociationEndDefaultRegionMode.Default); }
		}

		public virtual IAssociationEnd MainAssociationEnd
		{
			get { return this; }
		}

		/// <summary>
		/// A modeled single end is stored in its owner when it is embedded (the Eco.Embed tagged
		/// value, true by default) and its association has no association class, whose link
		/// objects hold the link instead.
		/// </summary>
		public override bool IsStoredInObject
		{
			get
			{
				if (IsDerived || !Multiplicity.IsSingle)
					return false;
				if (Association != null && Association.AssociationClass != null)
					return false;
				return EcoTaggedValues.Embed.GetValue(TaggedValues);
			}
		}

		/// <summary>
		/// The link class's inner link whose End is this end; null when the association has no
		/// association class or this end is not modeled.
		/// </summary>
		public IAssociationEnd AssociationClassEndPointingHere
		{
			get
			{
				if (AssociationEndKind != AssociationEndKind.None || Association == null || Association.AssociationClass == null)
					return null;
				foreach (IStructuralFeature feature in Association.AssociationClass.AllStructuralFeatures)
				{
					AssociationEndInnerLink innerLink = feature as AssociationEndInnerLink;
					if (innerLink != null && innerLink.End == this)
						return innerLink;
				}
				return null;
			}
		}

		/// <summary>
		/// The owner's end to the link objects made for this end; null when the association has
		/// no association class or this end is not modeled.
		/// </summary>
		public IAssociationEnd AssociationClassEndPointingAway
		{
			get
			{
				if (AssociationEndKind != AssociationEndKind.None || Association == null || Association.AssociationClass == null)
					return null;
				IClass owner = Owner as IClass;
				if (owner == null)
					return null;
				foreach (IStructuralFeature feature in owner.AllStructuralFeatures)
				{
					AssociationEndToLinkObject linkEnd = feature as AssociationEndToLinkObject;
					if (linkEnd != null && linkEnd.Role == this)
						return linkEnd;
				}
				return null;
			}
		}

		public override void CollectCheckSumData(StringBuilder sb)
		{
			base.CollectCheckSumData(sb);
			sb.Append(" IsNavigable=" + IsNavigable.ToString());
			sb.Append(" Ordering=" + Ordering.ToString());
			sb.Append(" Aggregation=" + Aggregation.ToString());
			sb.Append(" Changeability=" + Changeability.ToString());
		}
	}
}
