using System.Collections.Generic;

namespace Eco.Handles.Design
{
	/// <summary>The hints that the validators give on the components of a form.</summary>
	public class FormValidatorReport
	{
		private readonly List<KeyValuePair<object, string>> m_Hints = new List<KeyValuePair<object, string>>();

		public void AddHint(object component, string hint)
		{
			m_Hints.Add(new KeyValuePair<object, string>(component, hint));
		}

		public IList<KeyValuePair<object, string>> Hints { get { return m_Hints; } }
	}
}
