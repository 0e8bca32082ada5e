using System;

namespace Eco.Handles
{
	/// <summary>
	/// Names the class, and the assembly it is in, that a designer shows as help on a component.
	/// The class is looked up only at design time, by name, so the assembly need not be present.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class ComponentHelpAttribute : Attribute
	{
		private readonly string m_HelpClassName;
		private readonly string m_AssemblyName;

		public ComponentHelpAttribute(string helpClassName, string assemblyName)
		{
			m_HelpClassName = helpClassName;
			m_AssemblyName = assemblyName;
		}

		/// <summary>
		/// The full name of the help class.
		/// </summary>
		public string HelpClassName
		{
			get { return m_HelpClassName; }
		}

		/// <summary>
		/// The full name of the assembly that holds the help class.
		/// </summary>
		public string AssemblyName
		{
			get { return m_AssemblyName; }
		}
	}
}
