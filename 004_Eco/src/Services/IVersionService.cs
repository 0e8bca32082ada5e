namespace Eco.Services
{
	/// <summary>
	/// Gives access to earlier versions of objects in a versioned store.
	/// </summary>
	public interface IVersionService
	{
	}
}
