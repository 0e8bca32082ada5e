using System;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A named element given to an expression; its static type is the type of a variable element,
	/// else the element's type.
	/// </summary>
	public sealed class ExternalVariableImpl : IExternalVariable
	{
		private readonly string m_Name;
		private readonly IElement m_Element;

		/// <summary />
		public ExternalVariableImpl(string name, IElement element)
		{
			if (name == null) throw new ArgumentNullException("name");
			if (element == null) throw new ArgumentNullException("element");
			m_Name = name;
			m_Element = element;
		}

		/// <summary />
		public string Name
		{
			get { return m_Name; }
		}

		/// <summary />
		public IElement Element
		{
			get { return m_Element; }
		}

		/// <summary />
		public IClassifier StaticUmlType
		{
			get
			{
				IVariable variable = m_Element as IVariable;
				return variable != null ? variable.StaticUmlType : m_Element.UmlType;
			}
		}
	}
}
