using System;
using System.Text;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Base of attributes and association ends. Its index in the owner's AllStructuralFeatures is
	/// set by Ecoify; the loopback index is the slot that the generated code uses, -1 when none.
	/// </summary>
	public abstract class StructuralFeature : Feature, IStructuralFeature
	{
		int m_IndexInAllStructuralFeatures = -1;
		int m_LoopbackIndex = -1;
		IMultiplicity m_Multiplicity = MultiplicityImpl.ZeroToOne;

		protected StructuralFeature(IClassifier owner, string name)
			: base(owner, name)
		{
		}

		public abstract IClassifier Type_ { get; }

		/// <summary>
		/// The multiplicity; 0..1 unless set.
		/// </summary>
		public IMultiplicity Multiplicity
		{
			get { return m_Multiplicity; }
			set { m_Multiplicity = value; }
		}

		/// <summary>
		/// Whether the feature is tagged derived.
		/// </summary>
		public virtual bool IsDerived
		{
			get { return UmlTaggedValues.Derived.GetValue(TaggedValues, false); }
		}

		/// <summary>
		/// Whether a derived feature can also be written; none can unless a subclass says so.
		/// </summary>
		public virtual bool IsReverseDerived
		{
			get { return false; }
		}

		/// <summary>
		/// Whether the feature's values are stored: it is not derived, its "persistence" tag is
		/// not transient, and its owner is an effectively persistent class.
		/// </summary>
		public virtual bool Persistent
		{
			get
			{
				return !IsDerived && UmlTaggedValues.Persistence.GetIsPersistent(TaggedValues) &&
					UmlRtSupport.IsEffectivePersistent(Owner);
			}
		}

		public int IndexInAllStructuralFeatures
		{
			get { return m_IndexInAllStructuralFeatures; }
		}

		public int LoopbackIndex
		{
			get { return m_LoopbackIndex; }
			set { m_LoopbackIndex = value; }
		}

		/// <summary>
		/// Sets the index of the feature in its owner's AllStructuralFeatures; -1 for a feature
		/// that is not in the list.
		/// </summary>
		public virtual void Ecoify(int index)
		{
			m_IndexInAllStructuralFeatures = index;
		}

		public override void CollectCheckSumData(StringBuilder sb)
		{
			base.CollectCheckSumData(sb);
			if (Type_ != null)
				sb.Append(" Type=" + Type_.Name);
			sb.Append(" Multiplicity=" + Multiplicity.ToString());
			sb.Append(" IsDerived=" + IsDerived.ToString());
		}
	}
}
