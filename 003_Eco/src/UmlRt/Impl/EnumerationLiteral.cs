namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// A literal of an enumeration type, with its enum value. It belongs to the package of its
	/// enumeration.
	/// </summary>
	public class EnumerationLiteral : UmlRtElement, IEnumerationLiteral
	{
		readonly object m_Value;
		readonly IEnumerationType m_Enumeration;

		public EnumerationLiteral(string name, object value, IEnumerationType enumeration)
			: base(name)
		{
			m_Value = value;
			m_Enumeration = enumeration;
		}

		protected override string GetUmlClassName()
		{
			return "EnumerationLiteral";
		}

		public object Value
		{
			get { return m_Value; }
		}

		public override IPackage Package
		{
			get { return m_Enumeration.Package; }
		}
	}
}
