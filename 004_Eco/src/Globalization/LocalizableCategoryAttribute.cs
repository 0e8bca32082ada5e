using System;
using System.ComponentModel;
using System.Resources;

namespace Eco.Globalization
{
	/// <summary>
	/// A designer category whose name is read from the string resources of a type. When those
	/// resources, or the key in them, cannot be found, the key itself is shown as the category.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizableCategoryAttribute : CategoryAttribute
	{
		private readonly Type m_ResourceType;

		public LocalizableCategoryAttribute(Type resourceType, string key)
			: base(key)
		{
			m_ResourceType = resourceType;
		}

		protected override string GetLocalizedString(string value)
		{
			try
			{
				return StringResources.GetString(m_ResourceType, value);
			}
			catch (MissingManifestResourceException)
			{
				// CategoryAttribute shows the key when no localized text is returned.
				return null;
			}
		}
	}
}
