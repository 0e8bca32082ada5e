namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// A value of the object representation: an object, a member, a list or a constant.
	/// </summary>
	public interface IElement
	{
		/// <summary>
		/// The services of the EcoSpace that the element belongs to.
		/// </summary>
		IEcoServiceProvider ServiceProvider { get; }
	}
}
