namespace Eco.Services
{
	/// <summary>
	/// Checks OCL expressions meant for the persistent storage and gives their types.
	/// </summary>
	public interface IOclPsTypeService
	{
	}
}
