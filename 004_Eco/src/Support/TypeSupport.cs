using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace Eco.Support
{
	/// <summary>
	/// Helpers for CLR types: nullable value types and resolving a type from its name.
	/// </summary>
	public static class TypeSupport
	{
		/// <summary>
		/// True for a closed Nullable&lt;T&gt;, such as int?.
		/// </summary>
		public static bool IsNullable(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			return Nullable.GetUnderlyingType(type) != null;
		}

		/// <summary>
		/// The T of a Nullable&lt;T&gt;; null when type is not nullable.
		/// </summary>
		public static Type GetNullableParameterType(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			return Nullable.GetUnderlyingType(type);
		}

		/// <summary>
		/// The T of a Nullable&lt;T&gt;, or type itself when it is not nullable: int? gives int,
		/// string gives string.
		/// </summary>
		public static Type StripNullable(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			return Nullable.GetUnderlyingType(type) ?? type;
		}

		/// <summary>
		/// Finds the type named typeName that is, or derives from, requiredBaseType. With a site,
		/// the site's ITypeResolutionService is asked first (this is how a designer sees the types
		/// of the project being edited); then Type.GetType, then every assembly loaded in the
		/// application domain. Returns null when the name is empty, when no such type is found,
		/// or when the type found does not derive from requiredBaseType.
		/// </summary>
		public static Type ResolveType(string typeName, ISite site, Type requiredBaseType)
		{
			if (string.IsNullOrEmpty(typeName))
				return null;
			Type result = null;
			if (site != null)
			{
				ITypeResolutionService resolver = site.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
				if (resolver != null)
					result = resolver.GetType(typeName, false);
			}
			if (result == null)
				result = Type.GetType(typeName, false);
			if (result == null)
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					result = assembly.GetType(typeName, false);
					if (result != null)
						break;
				}
			}
			if (result != null && requiredBaseType != null && !requiredBaseType.IsAssignableFrom(result))
				return null;
			return result;
		}
	}
}
