using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
	/// <summary>
	/// Checks OCL expressions and gives their types without evaluating them.
	/// </summary>
	public interface IOclTypeService : ITypeService
	{
		/// <summary>
		/// The type of the expression on a value of type context (null for no context), with the
		/// variables in scope (may be null). An empty expression is context itself. With reRaise
		/// an expression that does not check throws its error ("position:message"); without, it
		/// gives null.
		/// </summary>
		IClassifier ExpressionType(string expression, IClassifier context, bool reRaise, IExternalVariableList variables);

		/// <summary>
		/// Whether the value of the expression can not be written to: true unless it is a
		/// non-derived (or reverse-derived) member or a variable. An expression that does not
		/// check throws with reRaise, and is read-only without.
		/// </summary>
		bool ExpressionIsReadOnly(string expression, IClassifier context, bool reRaise, IExternalVariableList variables);

		/// <summary>
		/// The member of the model that the expression ends in (self.FirstName gives the attribute
		/// FirstName); null for an expression that is not a member. An expression that does not
		/// check throws with reRaise, and gives null without.
		/// </summary>
		IStructuralFeature ExpressionModelInfo(string expression, IClassifier context, bool reRaise, IExternalVariableList variables);
	}
}
