namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// A list of external variables that variables can be added to.
	/// </summary>
	public interface IModifiableVariableList : IExternalVariableList
	{
		/// <summary>
		/// Adds a variable of the name holding the element.
		/// </summary>
		void Add(string name, IElement element);

		/// <summary>
		/// Adds the variable.
		/// </summary>
		void Add(IExternalVariable variable);
	}
}
