using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Evaluates expressions whose value is a list of objects, taking the objects from the
	/// persistent storage as well as from the EcoSpace.
	/// </summary>
	public interface IOclPsService
	{
		/// <summary>
		/// The objects that the expression gives on root (self).
		/// </summary>
		IObjectList Execute(IObject root, string expression);

		/// <summary>
		/// The objects that the expression gives on root with the variables: at most maxAnswers
		/// of them (all when it is negative), the first offset left out.
		/// </summary>
		IObjectList Execute(IObject root, IExternalVariableList variables, string expression, int maxAnswers, int offset);
	}
}
