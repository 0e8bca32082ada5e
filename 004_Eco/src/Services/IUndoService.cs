namespace Eco.Services
{
	/// <summary>
	/// Records changes in undo blocks, and undoes and redoes them.
	/// </summary>
	public interface IUndoService
	{
	}
}
