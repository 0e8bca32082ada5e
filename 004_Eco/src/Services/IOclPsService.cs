namespace Eco.Services
{
	/// <summary>
	/// Evaluates OCL expressions in the persistent storage instead of in memory.
	/// </summary>
	public interface IOclPsService
	{
	}
}
