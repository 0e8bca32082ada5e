using System;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// A simple type made from a .NET enum, with a literal for each of its names.
	/// </summary>
	public class ReflectedEnumerationType : SimpleType, IEnumerationType
	{
		readonly EnumerationLiteralCollection m_Literals = new EnumerationLiteralCollection();

		public ReflectedEnumerationType(string name, Type enumType, IEcoTypeSystem typeSystem, object defaultContent)
			: base(name, enumType, typeSystem, defaultContent)
		{
			foreach (string literalName in Enum.GetNames(enumType))
				m_Literals.Add(new EnumerationLiteral(literalName, Enum.Parse(enumType, literalName), this));
		}

		protected override string GetUmlClassName()
		{
			return "Enumeration";
		}

		public override ClassifierType ClassifierType
		{
			get { return ClassifierType.Enumeration; }
		}

		public IEnumerationLiteralCollection Literals
		{
			get { return m_Literals; }
		}

		/// <summary>
		/// Reads a literal name, in any letter case, or a number.
		/// </summary>
		public override object AsObjectFromString(string value)
		{
			return Enum.Parse(ObjectType, value, true);
		}
	}
}
