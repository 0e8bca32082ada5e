namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Implemented by anything that can hand out the element it stands for.
	/// </summary>
	public interface IElementProvider
	{
		/// <summary>
		/// The element.
		/// </summary>
		IElement Element { get; }
	}
}
