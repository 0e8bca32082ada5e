using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// A named variable given to an expression from outside.
	/// </summary>
	public interface IExternalVariable
	{
		/// <summary>
		/// The name that the expression uses.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The value.
		/// </summary>
		IElement Element { get; }

		/// <summary>
		/// The type that the variable was declared with.
		/// </summary>
		IClassifier StaticUmlType { get; }
	}
}
