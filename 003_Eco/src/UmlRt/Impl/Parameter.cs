using System;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// A parameter of a method.
	/// </summary>
	public class Parameter : UmlRtElement, IParameter
	{
		IClassifier m_Type;
		ParameterDirectionKind m_Kind = ParameterDirectionKind.PDK_IN;

		public Parameter(string name)
			: base(name)
		{
		}

		protected override string GetUmlClassName()
		{
			return "Parameter";
		}

		/// <summary>
		/// The type, or null when the .NET type is not a type of the model.
		/// </summary>
		public IClassifier Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public ParameterDirectionKind Kind
		{
			get { return m_Kind; }
			set { m_Kind = value; }
		}
	}
}
