namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// An element that has members, such as an object or a tuple.
	/// </summary>
	public interface IFeatured
	{
		/// <summary>
		/// The members.
		/// </summary>
		IPropertyCollection Properties { get; }
	}
}
