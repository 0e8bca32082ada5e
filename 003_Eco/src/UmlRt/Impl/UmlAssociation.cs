using System;
using System.Text;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// An association between two classes. It is added to the type system's associations when it
	/// is created; its two ends are joined to it by SetEnd.
	/// </summary>
	public class UmlAssociation : UmlRtElementWithSystem, IAssociation
	{
		readonly AssociationEndNormal[] m_Ends = new AssociationEndNormal[2];
		UmlClass m_AssociationClass;

		public UmlAssociation(string name, EcoTypeSystem typeSystem)
			: base(name, typeSystem)
		{
			if (typeSystem.Associations.GetItemByName(name) != null)
				InitializationError(true, InterfacesStringRes.sMultipleAssociationsSameName(name));
			typeSystem.Associations.Add(this);
		}

		protected override string GetUmlClassName()
		{
			return "Association";
		}

		/// <summary>
		/// Gets the end at index 0 or 1, or null when it is not set yet.
		/// </summary>
		public AssociationEndNormal this[int index]
		{
			get { return m_Ends[index]; }
		}

		IAssociationEnd IAssociation.this[int index]
		{
			get { return m_Ends[index]; }
		}

		/// <summary>
		/// The association (link) class, or null.
		/// </summary>
		public UmlClass AssociationClass
		{
			get { return m_AssociationClass; }
			set { m_AssociationClass = value; }
		}

		IClass IAssociation.AssociationClass
		{
			get { return m_AssociationClass; }
		}

		/// <summary>
		/// Whether the association is tagged derived.
		/// </summary>
		public bool IsDerived
		{
			get { return UmlTaggedValues.Derived.GetValue(TaggedValues, false); }
		}

		/// <summary>
		/// Joins an end to the association at index 0 or 1. Setting an index that already holds
		/// another end is reported.
		/// </summary>
		public void SetEnd(int index, AssociationEndNormal end)
		{
			if (index != 0 && index != 1)
				throw new ArgumentOutOfRangeException("index");
			if (m_Ends[index] != null && m_Ends[index] != end)
				InitializationError(false, InterfacesStringRes.sAssociationEndAlreadySet(Name, index));
			m_Ends[index] = end;
			end.SetAssociation(this);
		}

		/// <summary>
		/// Joins an end at the first index that holds none.
		/// </summary>
		public void SetFirstFreeEnd(AssociationEndNormal end)
		{
			SetEnd(m_Ends[0] == null ? 0 : 1, end);
		}

		/// <summary>
		/// Checks that each end's declared class fits the owner of the other end, and that the
		/// association is not embedded at both ends.
		/// </summary>
		public void Validate()
		{
			for (int i = 0; i <= 1; i++)
			{
				AssociationEndNormal end = m_Ends[i];
				AssociationEndNormal other = m_Ends[1 - i];
				if (end == null || other == null)
					continue;
				IClass declared = end.DeclaredClassOfOppositeEnd;
				IClassifier otherOwner = other.Owner;
				if (declared != null && otherOwner != null && !otherOwner.IsA(declared) && !declared.IsA(otherOwner))
					InitializationError(false, InterfacesStringRes.sAssociationEndTypeMismatch(Name, end.Name, otherOwner.Name));
			}
			if (m_Ends[0] != null && m_Ends[1] != null && IsEmbedded(m_Ends[0]) && IsEmbedded(m_Ends[1]))
				InitializationError(true, InterfacesStringRes.sBothEndsEmbedded(Name, m_Ends[0].Owner.Name, m_Ends[0].Name, m_Ends[1].Owner.Name, m_Ends[1].Name));
		}

		private static bool IsEmbedded(AssociationEndNormal end)
		{
			return end.Multiplicity.IsSingle && EcoTaggedValues.Embed.GetValue(end.TaggedValues);
		}

		public override void CollectCheckSumData(StringBuilder sb)
		{
			base.CollectCheckSumData(sb);
			for (int i = 0; i <= 1; i++)
			{
				if (m_Ends[i] != null)
					sb.Append(" End" + i.ToString() + "=" + (m_Ends[i].Owner != null ? m_Ends[i].Owner.Name : "") + "." + m_Ends[i].Name);
			}
			if (m_AssociationClass != null)
				sb.Append(" AssociationClass=" + m_AssociationClass.Name);
		}
	}
}
