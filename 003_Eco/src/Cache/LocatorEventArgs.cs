using System;

namespace Eco.Cache
{
	/// <summary>
	/// Names the object that a cache event is about.
	/// </summary>
	public class LocatorEventArgs : EventArgs
	{
		private readonly Locator m_Locator;

		public LocatorEventArgs(Locator locator)
		{
			m_Locator = locator;
		}

		public Locator Locator
		{
			get { return m_Locator; }
		}
	}
}
