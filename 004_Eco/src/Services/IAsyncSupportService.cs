namespace Eco.Services
{
	/// <summary>
	/// Runs tasks asynchronously, and tells whether the current context is such a task.
	/// </summary>
	public interface IAsyncSupportService
	{
	}
}
