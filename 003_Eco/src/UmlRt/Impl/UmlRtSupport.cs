using System;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Support;
using Eco.ObjectRepresentation;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Various UmlRt support.
	/// </summary>
	public abstract class UmlRtSupport
	{
		/// <summary>
		/// Shared static registry with no locking; it is filled through
		/// RegisterValidEcoAttributeType.
		/// </summary>
		static Dictionary<Type, Type> validAttributeTypes
			= new Dictionary<Type, Type>();

		/// <summary>
		/// Whether the given type is a type that can be stored in an attribute in UmlRt.
		/// </summary>
		public static bool IsValidEcoAttributeType(Type type)
		{
			if (type == null)
				return false;
			if (type.IsValueType)
				return true;
			if (type == typeof(string))
				return true;
			// An array is valid when its element type is valid, checked recursively for nested
			// arrays.
			if (type.IsArray)
                return IsValidEcoAttributeType(type.GetElementType());
			if (validAttributeTypes.ContainsKey(type))
				return true;
			return false;
		}

		/// <summary>
		/// Used by ObjectId to register value types that are serializable
		/// </summary>
		public static void RegisterValidEcoAttributeType(Type type)
		{
			validAttributeTypes[type] = type;
		}

        /// <summary>
        /// Use the method in Eco.Support.TypeSupport instead.
        /// </summary>
        [Obsolete("Use the method in Eco.Support.TypeSupport instead")]
        public static bool IsNullable(Type type)
        {
            return TypeSupport.IsNullable(type);
        }

        /// <summary>
        /// Use the method in Eco.Support.TypeSupport instead.
        /// </summary>
        [Obsolete("Use the method in Eco.Support.TypeSupport instead")]
		public static Type GetNullableParameterType(Type type)
		{
            return TypeSupport.GetNullableParameterType(type);
        }

		/// <summary>
		/// Whether the association given is effectively persistent given the tagged values, parent classes etc.
		/// </summary>
		public static bool IsEffectivePersistent(IAssociation a)
		{
			// Mutually recursive with the class overload through both end classes.
			return
				UmlTaggedValues.Persistence.GetIsPersistent(a.TaggedValues) &&
				!a.IsDerived &&
				IsEffectivePersistent(a[0].Class_) &&
				IsEffectivePersistent(a[1].Class_);
		}

		/// <summary>
		/// Whether the class given is effectively persistent given the tagged values, parent classes etc.
		/// </summary>
		public static bool IsEffectivePersistent(IClass class_)
		{
			// An abstract class counts as persistent only if some subclass is effectively
			// persistent; a link class also needs its association to be persistent.
			return
				UmlTaggedValues.Persistence.GetIsPersistent(class_.TaggedValues) &&
				(class_.Association == null ||
				IsEffectivePersistent(class_.Association))  &&
				(!class_.IsAbstract || HasPersistentSubClass(class_));
		}

		/// <summary>
		/// Whether the class is an IClass, and is effectively persistent given the tagged values, parent classes etc.
		/// </summary>
		public static bool IsEffectivePersistent(IClassifier classifier)
		{
			IClass c = classifier as IClass;
			if (c == null)
				return false;
			else
				return IsEffectivePersistent(c);
		}

		private static bool HasPersistentSubClass(IClass class_)
		{
			// Only direct subtypes are checked; deeper levels are reached through the recursion in
			// IsEffectivePersistent.
			foreach (IClass subClass in class_.SubTypes)
			{
				if (IsEffectivePersistent(subClass))
					return true;
			}
			return false;
		}
	}
}
