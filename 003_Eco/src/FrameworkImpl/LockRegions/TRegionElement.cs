using Eco.Cache;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.LockRegions
{
	/// <summary>
	/// One member of one object that a lock region covers. Elements are values: two with the same
	/// locator and member are equal, so a member reached along two paths counts once.
	/// </summary>
	public sealed class TRegionElement
	{
		private readonly Locator m_Locator;
		private readonly IStructuralFeature m_Member;

		public TRegionElement(Locator locator, IStructuralFeature member)
		{
			m_Locator = locator;
			m_Member = member;
		}

		/// <summary>
		/// The object that owns the member.
		/// </summary>
		public Locator Locator
		{
			get { return m_Locator; }
		}

		public IStructuralFeature Member
		{
			get { return m_Member; }
		}

		public override bool Equals(object obj)
		{
			TRegionElement other = obj as TRegionElement;
			return other != null && object.Equals(other.m_Locator, m_Locator) && other.m_Member == m_Member;
		}

		public override int GetHashCode()
		{
			return (m_Locator == null ? 0 : m_Locator.GetHashCode()) ^ m_Member.GetHashCode();
		}
	}
}
