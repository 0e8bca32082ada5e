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
	}
}
