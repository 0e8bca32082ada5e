namespace Eco.Services
{
	/// <summary>
	/// Creates and deletes objects of the model.
	/// </summary>
	public interface IObjectFactoryService
	{
	}
}
