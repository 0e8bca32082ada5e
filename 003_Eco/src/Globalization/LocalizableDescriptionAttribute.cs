using System;
using System.ComponentModel;
using System.Resources;

namespace Eco.Globalization
{
	/// <summary>
	/// A designer description whose text is read from the string resources of a type. When those
	/// resources, or the key in them, cannot be found, the key itself is shown as the description.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		private readonly Type m_ResourceType;
		private readonly string m_Key;
		private bool m_Localized;

		public LocalizableDescriptionAttribute(Type resourceType, string key)
			: base(key)
		{
			m_ResourceType = resourceType;
			m_Key = key;
		}

		/// <summary>
		/// The text stored under the key, read on first use and kept.
		/// </summary>
		public override string Description
		{
			get
			{
				if (!m_Localized)
				{
					try
					{
						DescriptionValue = StringResources.GetString(m_ResourceType, m_Key);
					}
					catch (MissingManifestResourceException)
					{
						DescriptionValue = m_Key;
					}
					m_Localized = true;
				}
				return base.Description;
			}
		}
	}
}
