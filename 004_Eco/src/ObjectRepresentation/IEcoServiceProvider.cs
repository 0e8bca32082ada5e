using System;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Gives access to the services of an EcoSpace, looked up by the service's interface type.
	/// </summary>
	public interface IEcoServiceProvider
	{
		/// <summary>
		/// The service registered for T.
		/// </summary>
		T GetEcoService<T>() where T : class;

		/// <summary>
		/// The service registered for serviceType.
		/// </summary>
		object GetEcoService(Type serviceType);

		/// <summary>
		/// The service registered for T under the key.
		/// </summary>
		T GetEcoService<T>(object key) where T : class;

		/// <summary>
		/// Registers the service for T, replacing the one registered before.
		/// </summary>
		void RegisterEcoService<T>(T service) where T : class;

		/// <summary>
		/// Registers the service for T under the key, replacing the one registered before.
		/// </summary>
		void RegisterEcoService<T>(object key, T service) where T : class;
	}
}
