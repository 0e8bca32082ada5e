/*
 * Passes each component to every validator in the shared static registry; each call gets new args
 * but one common report, which gathers all the hints.
 */
using System.Collections;
using System.Collections.Generic;

namespace Eco.Handles.Design
{
	/// <summary>Runs every registered validator on the components of a form.</summary>
	public static class FormValidator
	{
		private static readonly List<IFormValidator> m_Registry = new List<IFormValidator>();

		public static List<IFormValidator> Registry { get { return m_Registry; } }

		public static FormValidatorReport Validate(IEnumerable components)
		{
			FormValidatorReport report = new FormValidatorReport();
			foreach (object component in components)
				foreach (IFormValidator validator in m_Registry)
					validator.ValidateComponent(new FormValidatorArgs(component, report));
			// With no components or no validators, the report comes back empty.
			return report;
		}
	}
}
