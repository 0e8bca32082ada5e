namespace Eco.UmlCodeAttributes
{
	using System;

	/// <summary>
	/// Gives a model element a tagged value.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	public sealed class UmlTaggedValueAttribute : Attribute
	{
		private readonly string m_Tag;
		private readonly string m_Value;

		public UmlTaggedValueAttribute(string tag, string value)
		{
			m_Tag = tag;
			m_Value = value;
		}

		/// <summary>
		/// The tag.
		/// </summary>
		public string Tag
		{
			get { return m_Tag; }
		}

		/// <summary>
		/// The value.
		/// </summary>
		public string Value
		{
			get { return m_Value; }
		}
	}
}
