using System;
using System.Collections.Generic;
using Eco.Framework;
using Eco.ObjectRepresentation;

namespace Eco.Services.Impl
{
	/// <summary>
	/// The services of an EcoSpace, by the type they are registered as, and optionally by a key
	/// as well. Registering a service for a type (and key) replaces the one registered before;
	/// registering null removes it. The services that are EcoSpace parts are activated and
	/// deactivated with the EcoSpace, in the order they were first registered.
	/// </summary>
	public class EcoServiceProvider : IEcoServiceProvider
	{
		private readonly Dictionary<Type, object> m_Services = new Dictionary<Type, object>();
		private readonly Dictionary<Type, Dictionary<object, object>> m_KeyedServices = new Dictionary<Type, Dictionary<object, object>>();
		private readonly List<object> m_RegistrationOrder = new List<object>();

		public void RegisterEcoService<T>(T service) where T : class
		{
			Register(typeof(T), service);
		}

		public void RegisterEcoService(Type serviceType, object service)
		{
			Register(serviceType, service);
		}

		private void Register(Type serviceType, object service)
		{
			if (serviceType == null)
				throw new ArgumentNullException("serviceType");
			if ((service != null) && !serviceType.IsInstanceOfType(service))
				throw new ArgumentException(string.Format("The service {0} is not a {1}", service.GetType().FullName, serviceType.FullName), "service");
			if (service == null)
				m_Services.Remove(serviceType);
			else
			{
				m_Services[serviceType] = service;
				Remember(service);
			}
		}

		/// <summary>
		/// Registers a service for the type and the key; the key must not be null.
		/// </summary>
		public void RegisterEcoService<T>(object key, T service) where T : class
		{
			if (key == null)
				throw new ArgumentNullException("key");
			Dictionary<object, object> byKey;
			if (!m_KeyedServices.TryGetValue(typeof(T), out byKey))
			{
				byKey = new Dictionary<object, object>();
				m_KeyedServices.Add(typeof(T), byKey);
			}
			if (service == null)
				byKey.Remove(key);
			else
			{
				byKey[key] = service;
				Remember(service);
			}
		}

		private void Remember(object service)
		{
			if (!m_RegistrationOrder.Contains(service))
				m_RegistrationOrder.Add(service);
		}

		public T GetEcoService<T>() where T : class
		{
			return GetEcoService(typeof(T)) as T;
		}

		/// <summary>
		/// The service registered for the type, or null.
		/// </summary>
		public object GetEcoService(Type serviceType)
		{
			if (serviceType == null)
				throw new ArgumentNullException("serviceType");
			object result;
			m_Services.TryGetValue(serviceType, out result);
			return result;
		}

		/// <summary>
		/// The service registered for the type and the key, or null.
		/// </summary>
		public T GetEcoService<T>(object key) where T : class
		{
			if (key == null)
				throw new ArgumentNullException("key");
			Dictionary<object, object> byKey;
			object result;
			if (m_KeyedServices.TryGetValue(typeof(T), out byKey) && byKey.TryGetValue(key, out result))
				return result as T;
			return null;
		}

		/// <summary>
		/// The services that are EcoSpace parts and are registered, in the order they were first
		/// registered.
		/// </summary>
		private List<EcoSpacePart> RegisteredParts()
		{
			List<EcoSpacePart> result = new List<EcoSpacePart>();
			foreach (object service in m_RegistrationOrder)
			{
				EcoSpacePart part = service as EcoSpacePart;
				if ((part != null) && IsRegistered(service))
					result.Add(part);
			}
			return result;
		}

		private bool IsRegistered(object service)
		{
			if (m_Services.ContainsValue(service))
				return true;
			foreach (Dictionary<object, object> byKey in m_KeyedServices.Values)
			{
				if (byKey.ContainsValue(service))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Activates the registered services that are EcoSpace parts and are not active yet.
		/// </summary>
		public void ActivateEcoSpaceParts()
		{
			foreach (EcoSpacePart part in RegisteredParts())
			{
				if (part.State == EcoSpacePartState.Inactive)
					part.Activate();
			}
		}

		/// <summary>
		/// Deactivates the registered services that are active EcoSpace parts, last registered
		/// first.
		/// </summary>
		public void DeactivateEcoSpaceParts()
		{
			List<EcoSpacePart> parts = RegisteredParts();
			for (int i = parts.Count - 1; i >= 0; i--)
			{
				if (parts[i].State == EcoSpacePartState.Active)
					parts[i].Deactivate();
			}
		}
	}
}
