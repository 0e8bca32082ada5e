namespace Eco.Services
{
	/// <summary>
	/// Checks OCL expressions and gives their types without evaluating them.
	/// </summary>
	public interface IOclTypeService : ITypeService
	{
	}
}
