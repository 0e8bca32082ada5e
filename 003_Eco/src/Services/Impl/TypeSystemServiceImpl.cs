using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
	/// <summary>
	/// Builds the type system of an EcoSpace type with the ReflectionReader, and serves it. It is
	/// also the provider of the static services, the services that need only the model; it starts
	/// with itself as the ITypeSystemService, and other static services are registered on it.
	/// A model with errors still gives a type system, whose Errors tell what is wrong.
	/// </summary>
	public class TypeSystemServiceImpl : ITypeSystemService, IEcoServiceProvider
	{
		readonly IEcoTypeSystem m_TypeSystem;
		readonly EcoServiceProvider m_StaticServices = new EcoServiceProvider();

		public TypeSystemServiceImpl(Type ecoSpaceType)
			: this(new Eco.ReflectionReader.ReflectionReader().Convert(ecoSpaceType))
		{
		}

		public TypeSystemServiceImpl(IEcoTypeSystem typeSystem)
		{
			if (typeSystem == null) throw new ArgumentNullException("typeSystem");
			m_TypeSystem = typeSystem;
			RegisterEcoService<ITypeSystemService>(this);
		}

		/// <summary>
		/// This object as the ITypeSystemService.
		/// </summary>
		public ITypeSystemService TypeSystemService
		{
			get { return this; }
		}

		public IEcoTypeSystem TypeSystem
		{
			get { return m_TypeSystem; }
		}

		public IEcoServiceProvider StaticEcoServices
		{
			get { return this; }
		}

		/// <summary>
		/// Registers a static service, replacing any service registered for T.
		/// </summary>
		public void RegisterEcoService<T>(T service) where T : class
		{
			m_StaticServices.RegisterEcoService<T>(service);
		}

		/// <summary>
		/// Registers a static service under the key, replacing any service registered for T and the key.
		/// </summary>
		public void RegisterEcoService<T>(object key, T service) where T : class
		{
			m_StaticServices.RegisterEcoService<T>(key, service);
		}

		public T GetEcoService<T>() where T : class
		{
			return m_StaticServices.GetEcoService<T>();
		}

		/// <summary>
		/// The static service registered for the type, or null.
		/// </summary>
		public object GetEcoService(Type serviceType)
		{
			return m_StaticServices.GetEcoService(serviceType);
		}

		/// <summary>
		/// The static service registered for the type and the key, or null.
		/// </summary>
		public T GetEcoService<T>(object key) where T : class
		{
			return m_StaticServices.GetEcoService<T>(key);
		}
	}
}
