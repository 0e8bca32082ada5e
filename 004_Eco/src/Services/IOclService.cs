using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Services
{
	/// <summary>
	/// Evaluates OCL expressions on objects.
	/// </summary>
	public interface IOclService : IOclTypeService
	{
		/// <summary>
		/// Evaluates the expression with root as self (null for no context). An empty expression
		/// gives root. An expression that does not check or evaluate throws its error.
		/// </summary>
		IElement Evaluate(IElement root, string expression);

		/// <summary>
		/// Evaluates the expression with root as self and the variables in scope (may be null).
		/// </summary>
		IElement Evaluate(IElement root, string expression, IExternalVariableList variables);

		/// <summary>
		/// Evaluates an expression without context, with the variables in scope (may be null).
		/// </summary>
		IElement Evaluate(string expression, IExternalVariableList variables);

		/// <summary>
		/// Evaluates the expression on root and subscribes: valueChangeSubscriber is told when a
		/// value that was read changes, resubscribeSubscriber when what was navigated changes.
		/// </summary>
		IElement EvaluateAndSubscribe(IElement root, string expression, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber);

		/// <summary>
		/// Evaluates and subscribes as above, with the variables in scope (may be null); the
		/// resubscribe subscriber is also told when the variables change.
		/// </summary>
		IElement EvaluateAndSubscribe(IElement root, IExternalVariableList variables, string expression, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber);

		/// <summary>
		/// Evaluates and subscribes as above, self being of the type rootType (root's own type
		/// when null), so that a null root still types the expression.
		/// </summary>
		IElement EvaluateAndSubscribe(IElement root, IClassifier rootType, IExternalVariableList variables, string expression, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber);
	}
}
