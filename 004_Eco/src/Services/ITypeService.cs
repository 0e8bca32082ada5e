using Eco.Ocl.Support;

namespace Eco.Services
{
	/// <summary>
	/// Holds the OCL operations installed for the types of the model.
	/// </summary>
	public interface ITypeService
	{
		/// <summary>
		/// Adds an operation that expressions may call; one with the same name and formal parameter
		/// types replaces the installed one.
		/// </summary>
		void InstallOperation(IOclOperation operation);
	}
}
