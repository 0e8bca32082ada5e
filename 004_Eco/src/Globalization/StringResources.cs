using System;
using System.Collections.Generic;
using System.Resources;

namespace Eco.Globalization
{
	/// <summary>
	/// Base of the *StringRes classes. Each of them has a .resx beside it, embedded under the
	/// class's full name, and reads its texts through GetString with its own type.
	/// </summary>
	public abstract class StringResources
	{
		/// <summary>
		/// One ResourceManager per type, made on first use and kept; guarded by its own lock.
		/// </summary>
		private static readonly Dictionary<Type, ResourceManager> m_Managers = new Dictionary<Type, ResourceManager>();

		protected StringResources()
		{
		}

		/// <summary>
		/// Returns the text stored under key in the resources embedded for type, in the current UI
		/// culture. A key that the resources lack throws MissingManifestResourceException, naming
		/// the key, so a missing text is never taken for an empty one.
		/// </summary>
		public static string GetString(Type type, string key)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			if (key == null)
				throw new ArgumentNullException("key");
			ResourceManager manager;
			lock (m_Managers)
			{
				if (!m_Managers.TryGetValue(type, out manager))
				{
					manager = new ResourceManager(type);
					m_Managers.Add(type, manager);
				}
			}
			string result = manager.GetString(key);
			if (result == null)
				throw new MissingManifestResourceException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
					"The resources of {0} have no text for {1}.", type.FullName, key));
			return result;
		}
	}
}
