using Eco.Services;

namespace Eco.Persistence
{
	/// <summary>
	/// Hands out persistence mappers for a type system, and takes them back when an EcoSpace is
	/// done with them.
	/// </summary>
	public interface IPersistencemapperProvider
	{
		IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService);
		void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper);
	}
}
