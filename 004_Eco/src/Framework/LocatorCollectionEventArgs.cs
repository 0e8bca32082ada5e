/*
 * Event arguments carrying a locator collection; the property returns exactly the reference passed
 * to the constructor, not a copy.
 */
using System;
using Eco.Cache;
using System.Collections.Generic;

namespace Eco.Framework
{
	public sealed class LocatorCollectionEventArgs : EventArgs
	{
		private readonly ICollection<Locator> m_Locators;
		public ICollection<Locator> Locators
		{
			get
			{
				return m_Locators;
			}
		}
		public LocatorCollectionEventArgs(ICollection<Locator> locators)
		{
			m_Locators = locators;
		}
	}
}
