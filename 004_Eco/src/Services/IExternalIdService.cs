namespace Eco.Services
{
	/// <summary>
	/// Turns objects into ids that can be shown outside the EcoSpace, and back.
	/// </summary>
	public interface IExternalIdService
	{
	}
}
