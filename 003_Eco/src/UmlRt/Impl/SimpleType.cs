using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Base of the simple types: a .NET value type, string, array or registered type, with the
	/// value that a new attribute of the type holds, and the conversions to other simple types
	/// that casts in OCL may use.
	/// </summary>
	public abstract class SimpleType : ClassifierBase, ISimpleType
	{
		readonly Type m_ObjectType;
		readonly object m_DefaultContent;
		readonly Dictionary<ISimpleType, ITypeConverter> m_Conversions = new Dictionary<ISimpleType, ITypeConverter>();

		protected SimpleType(string name, Type objectType, IEcoTypeSystem typeSystem, object defaultContent)
			: base(name, typeSystem)
		{
			m_ObjectType = objectType;
			m_DefaultContent = defaultContent;
		}

		public Type ObjectType
		{
			get { return m_ObjectType; }
		}

		public object DefaultContent
		{
			get { return m_DefaultContent; }
		}

		public abstract ClassifierType ClassifierType { get; }

		/// <summary>
		/// Two simple types are the same when they belong to the same type system and have the
		/// same .NET type, so that a type built twice (such as a nullable type) matches itself.
		/// </summary>
		public override bool IsSame(IModelElement element)
		{
			ISimpleType other = element as ISimpleType;
			return other != null && other.ObjectType == m_ObjectType && other.TypeSystem == TypeSystem;
		}

		public override int GetIsSameHashCode()
		{
			return m_ObjectType != null ? m_ObjectType.GetHashCode() : 0;
		}

		public bool IsA(IClassifier classifier)
		{
			return classifier != null && classifier.IsSame(this);
		}

		/// <summary>
		/// A simple type conforms to itself and to the types it has an assignment conversion to.
		/// </summary>
		public virtual bool ConformsTo(IClassifier classifier)
		{
			return IsA(classifier);
		}

		public IClassifier LeastCommonType(IClassifier classifier)
		{
			if (classifier == null)
				return null;
			if (ConformsTo(classifier))
				return classifier;
			if (classifier.ConformsTo(this))
				return this;
			return null;
		}

		/// <summary>
		/// Adds a conversion to another simple type, used by casts.
		/// </summary>
		public void AddConversion(ISimpleType target, ITypeConverter converter)
		{
			m_Conversions[target] = converter;
		}

		/// <summary>
		/// Gets the converter to a simple type, or null.
		/// </summary>
		protected virtual ITypeConverter GetConverter(IClassifier toType)
		{
			foreach (KeyValuePair<ISimpleType, ITypeConverter> pair in m_Conversions)
			{
				if (pair.Key.IsSame(toType))
					return pair.Value;
			}
			return null;
		}

		/// <summary>
		/// Returns the value unchanged for the same type, converts it when a conversion to the type
		/// is installed, and throws ArgumentNonConformException otherwise.
		/// </summary>
		public object ConvertAsObject(object value, IClassifier toType)
		{
			if (toType == null)
				throw new ArgumentNullException("toType");
			if (IsA(toType))
				return value;
			ITypeConverter converter = GetConverter(toType);
			if (converter == null)
				throw new ArgumentNonConformException(Name, toType.Name);
			return converter.Convert(value);
		}

		/// <summary>
		/// Reads a value of the type from text written in the invariant culture.
		/// </summary>
		public virtual object AsObjectFromString(string value)
		{
			if (m_ObjectType == typeof(string))
				return value;
			TypeConverter converter = TypeDescriptor.GetConverter(m_ObjectType);
			return converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
		}
	}
}
