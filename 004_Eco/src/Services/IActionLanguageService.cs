using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Runs expressions of the action language, which may change objects, on a root element.
	/// </summary>
	public interface IActionLanguageService : IActionLanguageTypeService
	{
		/// <summary>
		/// Runs the expression on root (self) and returns its value.
		/// </summary>
		IElement Evaluate(IElement root, string expression);

		/// <summary>
		/// Runs the expression on root with the variables and returns its value.
		/// </summary>
		IElement Evaluate(IElement root, string expression, IExternalVariableList variables);

		/// <summary>
		/// Runs the expression on root for what it does.
		/// </summary>
		void Execute(IElement root, string expression);

		/// <summary>
		/// Runs the expression on root with the variables for what it does.
		/// </summary>
		void Execute(IElement root, string expression, IExternalVariableList variables);
	}
}
