namespace Eco.Services
{
	/// <summary>
	/// Gives all objects of a class, and reports objects added to or removed from a class.
	/// </summary>
	public interface IExtentService
	{
	}
}
