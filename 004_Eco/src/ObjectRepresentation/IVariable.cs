using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// An element whose value may be written.
	/// </summary>
	public interface IVariable : IElement
	{
		/// <summary>
		/// The type that the variable was declared with; its value conforms to it.
		/// </summary>
		IClassifier StaticUmlType { get; }
	}
}
