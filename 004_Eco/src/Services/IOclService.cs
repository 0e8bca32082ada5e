using Eco.ObjectRepresentation;
using Eco.Subscription;

namespace Eco.Services
{
	/// <summary>
	/// Evaluates OCL expressions on objects.
	/// </summary>
	public interface IOclService : IOclTypeService
	{
		/// <summary>
		/// Evaluates the expression on root and subscribes: valueChangeSubscriber is told when a
		/// value that was read changes, resubscribeSubscriber when what was navigated changes.
		/// </summary>
		IElement EvaluateAndSubscribe(IElement root, string expression, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber);
	}
}
