namespace Eco.Handles.Design
{
	/// <summary>The component that a validator checks, and the report it adds to.</summary>
	public class FormValidatorArgs
	{
		private readonly object m_Component;
		private readonly FormValidatorReport m_Report;

		public FormValidatorArgs(object component, FormValidatorReport report)
		{
			m_Component = component;
			m_Report = report;
		}

		public object Component { get { return m_Component; } }
		public FormValidatorReport Report { get { return m_Report; } }
	}
}
