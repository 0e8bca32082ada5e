namespace Eco.Services
{
	/// <summary>
	/// Creates constants, variables and lists to use in expressions.
	/// </summary>
	public interface IVariableFactoryService
	{
	}
}
