using System.Collections;
using Eco.Subscription;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// The named variables given to an expression from outside.
	/// </summary>
	public interface IExternalVariableList
	{
		/// <summary>
		/// The variable at index.
		/// </summary>
		IExternalVariable this[int index] { get; }

		/// <summary>
		/// The variable of the name, or null.
		/// </summary>
		IExternalVariable this[string name] { get; }

		/// <summary>
		/// Enumerates the IExternalVariables.
		/// </summary>
		IEnumerator GetEnumerator();

		/// <summary>
		/// Tells the subscriber when the list changes.
		/// </summary>
		void Subscribe(ISubscriber subscriber);
	}
}
