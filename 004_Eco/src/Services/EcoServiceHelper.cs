using System;
using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Provides easy access to eco services.
	/// </summary>
	public sealed class EcoServiceHelper
	{
		private EcoServiceHelper()
		{
		}

		/// <summary>
		/// Returns null instead of throwing when no provider can be found for obj, including when
		/// obj is null.
		/// </summary>
		public static IEcoServiceProvider SafeGetServiceProvider(object obj)
		{
			// The order of these checks matters when obj implements more than one of these
			// interfaces: the first match wins.
			if (obj is IEcoObject)
			{
				var o = (obj as IEcoObject).AsIObject();
				// The object view may be null; this then falls through to return null rather than
				// trying the other branches.
				if (o != null)
					return o.ServiceProvider;
			}
			else if (obj is IProperty)
				return SafeGetServiceProvider((obj as IProperty).Owner);
			else if (obj is IEcoServiceProvider)
				return (obj as IEcoServiceProvider);
			else if (obj is ITypeSystemService)
				return (obj as ITypeSystemService).StaticEcoServices;
			else if(obj is IElement)
				return (obj as IElement).ServiceProvider;
			return null;
		}

		/// <summary>
		/// Get the eco service provider for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The eco service provider.</returns>
		public static IEcoServiceProvider GetServiceProvider(object obj)
		{
			// Unlike SafeGetServiceProvider, this throws for null input and when no provider is
			// found, so it never returns null.
			if (obj == null)
				throw new ArgumentNullException("obj");
			IEcoServiceProvider provider = SafeGetServiceProvider(obj);
			if (provider == null)
				throw new ArgumentException(Eco.Interfaces.InterfacesStringRes.sCantGetEcoSpaceProvider(obj.GetType().ToString()), "obj");
			return provider;
		}

		/// <summary>
		/// Get the action language service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The action language service.</returns>
		public static IActionLanguageService GetActionLanguageService(object obj)
		{
			// Each helper below throws through GetServiceProvider when obj has no provider. What
			// comes back for a service that is not registered depends on the provider.
			return GetServiceProvider(obj).GetEcoService<IActionLanguageService>();
		}

		/// <summary>
		/// Get the action language type service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The action language type service.</returns>
		public static IActionLanguageTypeService GetActionLanguageTypeService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IActionLanguageTypeService>();
		}

		/// <summary>
		/// Get the dirty list service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The dirty list service.</returns>
		public static IDirtyListService GetDirtyListService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IDirtyListService>();
		}


		/// <summary>
		/// Get the extent service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The extent service.</returns>
		public static IExtentService GetExtentService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IExtentService>();
		}

		/// <summary>
		/// Get the external id service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The external id service.</returns>
		public static IExternalIdService GetExternalIdService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IExternalIdService>();
		}

		/// <summary>
		/// Get the object factory service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The object factory service.</returns>
		public static IObjectFactoryService GetObjectFactoryService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IObjectFactoryService>();
		}

		/// <summary>
		/// Get the ocl ps service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The ocl ps service.</returns>
		public static IOclPsService GetOclPsService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IOclPsService>();
		}

		/// <summary>
		/// Get the ocl ps type service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The ocl ps type service.</returns>
		public static IOclPsTypeService GetOclPsTypeService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IOclPsTypeService>();
		}

		/// <summary>
		/// Get the ocl service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The ocl service.</returns>
		public static IOclService GetOclService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IOclService>();
		}

		/// <summary>
		/// Get the ocl type service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The ocl type service.</returns>
		public static IOclTypeService GetOclTypeService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IOclTypeService>();
		}

		/// <summary>
		/// Get the persistence service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The persistence service.</returns>
		public static IPersistenceService GetPersistenceService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IPersistenceService>();
		}

		/// <summary>
		/// Get the state service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The state service.</returns>
		public static IStateService GetStateService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IStateService>();
		}

		/// <summary>
		/// Get the type service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The type service.</returns>
		public static ITypeService GetTypeService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<ITypeService>();
		}

		/// <summary>
		/// Get the type system service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The type system service.</returns>
		public static ITypeSystemService GetTypeSystemService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<ITypeSystemService>();
		}

		/// <summary>
		/// Get the undo service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The undo service.</returns>
		public static IUndoService GetUndoService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IUndoService>();
		}

		/// <summary>
		/// Get the variable factory service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The variable factory service.</returns>
		public static IVariableFactoryService GetVariableFactoryService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IVariableFactoryService>();
		}

		/// <summary>
		/// Get the version service for the given object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>The version service.</returns>
		public static IVersionService GetVersionService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IVersionService>();
		}

		/// <summary>
		/// Same lookup as the helpers above, for the cache content service.
		/// </summary>
		public static ICacheContentService GetCacheContentService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<ICacheContentService>();
		}

		/// <summary>
		/// Same lookup as the helpers above, for the async support service.
		/// </summary>
		public static IAsyncSupportService GetAsyncSupportService(object obj)
		{
			return GetServiceProvider(obj).GetEcoService<IAsyncSupportService>();
		}

		/// <summary>
		/// Get an eco service. For convenience. Same as GetServiceProvider(obj).GetEcoService(...) .
		/// </summary>
		public static T GetEcoService<T>(object obj) where T : class
		{
			// Same lookup for any service type T, with the same exceptions as GetServiceProvider.
			return GetServiceProvider(obj).GetEcoService<T>();
		}
	}
}
