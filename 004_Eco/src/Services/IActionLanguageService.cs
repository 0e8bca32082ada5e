namespace Eco.Services
{
	/// <summary>
	/// Runs action-language expressions, which may change objects.
	/// </summary>
	public interface IActionLanguageService : IActionLanguageTypeService
	{
	}
}
