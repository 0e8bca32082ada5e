/*
 * Extension methods that let callers pass IEcoObject values to ECO persistence, OCL, OCL-PS and
 * action language services, which take IObject values or object lists. Each service wrapper
 * converts a non-null root with AsIObject and passes null through unchanged, while the persistence
 * wrappers turn a single object into a sequence through ToEnumerable. The second namespace adds
 * helpers on IEcoObject itself: a null check, typed value extraction and service provider access.
 */
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.Handles;

namespace Eco.Services
{
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;
	
	
	
	using Eco.UmlRt;
	using Eco.ViewModel.Runtime;
	
	public static class PersistenceServiceExtensions
	{
		/// <summary>
		/// A null obj becomes an empty sequence, so UpdateDatabaseWithList receives no objects
		/// rather than a null; Unload and DiscardChanges below do the same.
		/// </summary>
		public static void UpdateDatabase(this IPersistenceService persistenceService, IEcoObject obj)
		{
			persistenceService.UpdateDatabaseWithList<IEcoObject>(obj.ToEnumerable());
		}

		public static void Unload(this IPersistenceService persistenceService, IEcoObject obj)
		{
			persistenceService.Unload<IEcoObject>(obj.ToEnumerable());
		}
		public static void DiscardChanges(this IPersistenceService persistenceService, IEcoObject obj)
		
		{
			persistenceService.DiscardChanges<IEcoObject>(obj.ToEnumerable());
		}
	}
	
	public static class IOclPsServiceExtensions
	{
		public static IObjectList Execute(this IOclPsService service, IEcoObject root, string expression)
		{
			IObject iroot = root == null ? null : root.AsIObject();
			return service.Execute(iroot, expression);
		}

		public static IObjectList Execute(this IOclPsService service, IEcoObject root, string expression, IExternalVariableList variables)
		{
			IObject iroot = root == null ? null : root.AsIObject();
			// Fills the maxAnswers and offset positions with -1 and 0, so this matches calling the
			// overload below with those values.
			return service.Execute(iroot, variables, expression, -1, 0);
		}

		public static IObjectList Execute(this IOclPsService service, IEcoObject root, string expression, IExternalVariableList variables, int maxAnswers, int offset)
		{
			IObject iroot = root == null ? null : root.AsIObject();
			return service.Execute(iroot, variables, expression, maxAnswers, offset);
		}
	}

	public static class IActionLanguageServiceExtensions
	{
		public static void Execute(this IActionLanguageService service, IEcoObject root, string expression)
		{
			IObject iroot = root == null ? null : root.AsIObject();
			service.Execute(iroot, expression);
		}

		public static void Execute(this IActionLanguageService service, IEcoObject root, string expression, IExternalVariableList variableList)
		{
			IObject iroot = root == null ? null : root.AsIObject();
			service.Execute(iroot, expression, variableList);
		}

		public static IElement Evaluate(this IActionLanguageService service, IEcoObject root, string expression)
		{
			IObject iroot = root == null ? null : root.AsIObject();
			return service.Evaluate(iroot, expression);
		}

		public static IElement Evaluate(this IActionLanguageService service, IEcoObject root, string expression, IExternalVariableList variableList)
		{
			IObject iroot = root == null ? null : root.AsIObject();
			return service.Evaluate(iroot, expression, variableList);
		}
	}

	public static class IOclServiceExtensions
	{
		public static IElement Evaluate(this IOclService service, IEcoObject root, string expression)
		{
			IObject iroot = root == null ? null : root.AsIObject();
			return service.Evaluate(iroot, expression);
		}

		public static IElement Evaluate(this IOclService service, IEcoObject root, string expression, IExternalVariableList variables)
		{
			IObject iroot = root == null ? null : root.AsIObject();
			return service.Evaluate(iroot, expression, variables);
		}
	}
}

namespace Eco.ObjectRepresentation
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public static class EcoObjectExtensions
	{
		/// <summary>
		/// Determines whether given IEcoObject represents null.
		/// </summary>
		/// <param name="ecoObject">The IEcoObject from which the query is done.</param>
		/// <returns>True if the IEcoObject represents null, False otherwise.</returns>
		public static bool IsNull(this IEcoObject ecoObject)
		{
			// Unlike GetValue, a null reference throws here instead of counting as null.
			if (ecoObject == null)
				throw new ArgumentNullException("ecoObject");
			// Any result that is not an IObjectInstance, including a null from AsIObject, is
			// treated as null.
			IObjectInstance oi = ecoObject.AsIObject() as IObjectInstance;
			return (oi == null) || oi.IsNullInstance;
		}
		
		/// <summary>
		/// Extracts the value of the element.
		/// </summary>
		/// <typeparam name="T">The underlying type of the element value.</typeparam>
		/// <param name="obj">The element from which the value is extracted.</param>
		/// <returns>The value of the element, T must be a base data type (e.g. string, int etc.) e.g. element.GetValue<string>().</returns>
		public static T GetValue<T>(this IEcoObject obj)
		{
			// Falls back to default(T) whenever the underlying value is not a T, so a type
			// mismatch is silent; e.g. GetValue<int>() on a string-valued element returns 0 and
			// GetValue<string>() on an int returns null.
			if (obj == null)
				return default(T);
			else if (obj.AsIObject() == null)
				return default(T);
			else if (obj.AsIObject().AsObject is T)
				return obj.AsIObject().GetValue<T>();
			else
				return default(T);
		}

		public static IEcoServiceProvider ServiceProvider(this IEcoObject obj)
		
		{
			return obj.AsIObject().ServiceProvider;
		}
		/// <summary>
		/// Returns a zero-length or one-item array; the persistence wrappers above rely on it to
		/// hand a single object to list-based services.
		/// </summary>
		public static IEnumerable<IEcoObject> ToEnumerable(this IEcoObject ecoObject)
		{
			if (ecoObject == null)
				return new IEcoObject[0];
			else
				return new IEcoObject[] { ecoObject };
		}
	}
}
