namespace Eco.UmlCodeAttributes
{
	using System;

	/// <summary>
	/// Gives a model element a meta attribute such as ownedElement, association, multiplicity or
	/// initialValue. Index tells which end of an association a member is, -1 when it is not given.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	public sealed class UmlMetaAttributeAttribute : Attribute
	{
		private readonly string m_Name;
		private readonly object m_Value;
		private int m_Index = -1;

		public UmlMetaAttributeAttribute(string name, object value)
		{
			m_Name = name;
			m_Value = value;
		}

		/// <summary>
		/// The name of the meta attribute.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
		}

		/// <summary>
		/// The value: a Type, a string, a char, a bool or an enum value.
		/// </summary>
		public object Value
		{
			get { return m_Value; }
		}

		/// <summary>
		/// The association end index, 0 or 1, or -1.
		/// </summary>
		public int Index
		{
			get { return m_Index; }
			set { m_Index = value; }
		}
	}
}
