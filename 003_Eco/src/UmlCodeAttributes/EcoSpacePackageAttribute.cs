namespace Eco.UmlCodeAttributes
{
	using System;

	/// <summary>
	/// Includes a package of the model in an EcoSpace type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class EcoSpacePackageAttribute : Attribute
	{
		private readonly Type m_Package;

		public EcoSpacePackageAttribute(Type package)
		{
			m_Package = package;
		}

		/// <summary>
		/// The package type.
		/// </summary>
		public Type Package
		{
			get { return m_Package; }
		}
	}
}
