namespace Eco.Services
{
	/// <summary>
	/// Evaluates OCL expressions on objects.
	/// </summary>
	public interface IOclService
	{
	}
}
