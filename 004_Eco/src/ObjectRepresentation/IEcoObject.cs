namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Implemented by the classes of the model; gives the framework's view of the object.
	/// </summary>
	public interface IEcoObject
	{
		IObjectInstance AsIObject();
	}
}
