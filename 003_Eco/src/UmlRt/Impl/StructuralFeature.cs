using System;
using System.Reflection;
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

		/// <summary>
		/// A feature that is not derived keeps its value in its owner; association ends refine
		/// this.
		/// </summary>
		public virtual bool IsStoredInObject
		{
			get { return !IsDerived; }
		}

		/// <summary>
		/// From the Eco.SaveAction tagged value, a name of SaveAction; None when it is absent or
		/// not one of the names.
		/// </summary>
		public SaveAction SaveAction
		{
			get
			{
				ITaggedValue tv = TaggedValues.GetItemByTag("Eco.SaveAction");
				SaveAction result;
				if (tv != null && Enum.TryParse<SaveAction>(tv.Value, true, out result))
					return result;
				return SaveAction.None;
			}
		}

		/// <summary>
		/// From the Eco.DelayedFetch tagged value; false when it is absent.
		/// </summary>
		public bool IsDelayedFetch
		{
			get
			{
				ITaggedValue tv = TaggedValues.GetItemByTag("Eco.DelayedFetch");
				bool result;
				return tv != null && bool.TryParse(tv.Value, out result) && result;
			}
		}

		bool m_DeriveMethodFound;
		MethodInfo m_DeriveAndSubscribeMethod;
		bool m_IsAutoDerived;

		/// <summary>
		/// A derived feature's code is a method of the owner's object type: Name + "DeriveAndSubscribe"
		/// taking the reevaluate and resubscribe subscribers, or Name + "Derive", auto-derived, that
		/// returns the value or writes it to its one out parameter. Looked up once.
		/// </summary>
		public MethodInfo DeriveAndSubscribeMethod
		{
			get
			{
				FindDeriveMethod();
				return m_DeriveAndSubscribeMethod;
			}
		}

		public bool IsAutoDerived
		{
			get
			{
				FindDeriveMethod();
				return m_IsAutoDerived;
			}
		}

		private void FindDeriveMethod()
		{
			if (m_DeriveMethodFound)
				return;
			m_DeriveMethodFound = true;
			Type type = Owner != null ? Owner.ObjectType : null;
			if (!IsDerived || type == null)
				return;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (MethodInfo method in type.GetMethods(flags))
			{
				if (method.Name == Name + "DeriveAndSubscribe" && method.GetParameters().Length == 2)
				{
					m_DeriveAndSubscribeMethod = method;
					m_IsAutoDerived = false;
					return;
				}
				if (method.Name == Name + "Derive" && method.GetParameters().Length <= 1)
				{
					m_DeriveAndSubscribeMethod = method;
					m_IsAutoDerived = true;
				}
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
