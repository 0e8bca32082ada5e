using Eco.Cache;

namespace Eco.Framework
{
	/// <summary>
	/// Two locators that go together, as the link object and the object of an indirect link.
	/// </summary>
	public sealed class LocatorPair
	{
		private readonly Locator m_Locator1;
		private readonly Locator m_Locator2;

		public LocatorPair(Locator locator1, Locator locator2)
		{
			m_Locator1 = locator1;
			m_Locator2 = locator2;
		}

		/// <summary>
		/// The link object.
		/// </summary>
		public Locator Locator1
		{
			get { return m_Locator1; }
		}

		/// <summary>
		/// The object at the other end.
		/// </summary>
		public Locator Locator2
		{
			get { return m_Locator2; }
		}
	}
}
