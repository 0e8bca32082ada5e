namespace Eco.Services
{
	/// <summary>
	/// Checks action-language expressions and gives their types without running them.
	/// </summary>
	public interface IActionLanguageTypeService : ITypeService
	{
	}
}
