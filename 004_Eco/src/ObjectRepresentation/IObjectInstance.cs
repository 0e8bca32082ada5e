namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// An object that lives in an EcoSpace.
	/// </summary>
	public interface IObjectInstance : IObject
	{
	}
}
