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
