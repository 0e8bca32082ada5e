namespace Eco.Services
{
	/// <summary>
	/// Puts values read from outside straight into the cache.
	/// </summary>
	public interface ICacheContentService
	{
	}
}
