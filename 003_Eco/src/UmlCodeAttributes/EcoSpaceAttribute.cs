namespace Eco.UmlCodeAttributes
{
	using System;

	/// <summary>
	/// Marks an EcoSpace type. Name is the name of the model; without it the model is unnamed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class EcoSpaceAttribute : Attribute
	{
		private string m_Name;

		public EcoSpaceAttribute()
		{
		}

		/// <summary>
		/// The name of the model.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}
	}
}
