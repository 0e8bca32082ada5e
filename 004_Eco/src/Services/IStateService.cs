namespace Eco.Services
{
	/// <summary>
	/// Tells the state of objects and members: new, modified, deleted.
	/// </summary>
	public interface IStateService
	{
	}
}
