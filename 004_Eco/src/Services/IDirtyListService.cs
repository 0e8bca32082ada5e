namespace Eco.Services
{
	/// <summary>
	/// Keeps the list of objects that have changes not yet saved.
	/// </summary>
	public interface IDirtyListService
	{
	}
}
