namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// The framework's view of an object of the model, as an element.
	/// </summary>
	public interface IObject : IElement
	{
	}
}
