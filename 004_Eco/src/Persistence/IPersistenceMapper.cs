namespace Eco.Persistence
{
	/// <summary>
	/// Reads and writes the objects of an EcoSpace in a persistent storage.
	/// </summary>
	public interface IPersistenceMapper
	{
	}
}
