namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// A list of objects.
	/// </summary>
	public interface IObjectList
	{
		int Count { get; }
	}
}
