namespace Eco.Services
{
	/// <summary>
	/// Holds the OCL operations installed for the types of the model.
	/// </summary>
	public interface ITypeService
	{
	}
}
