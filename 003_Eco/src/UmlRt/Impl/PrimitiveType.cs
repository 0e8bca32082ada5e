using System;
using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// A simple type that is not an enumeration. Besides casts, it may have assignment conversions,
	/// which make it conform to their target types.
	/// </summary>
	public class PrimitiveType : SimpleType, IPrimitiveType
	{
		readonly Dictionary<ISimpleType, ITypeConverter> m_AssignConversions = new Dictionary<ISimpleType, ITypeConverter>();

		public PrimitiveType(string name, Type objectType, IEcoTypeSystem typeSystem, object defaultContent)
			: base(name, objectType, typeSystem, defaultContent)
		{
		}

		protected override string GetUmlClassName()
		{
			return "DataType";
		}

		public override ClassifierType ClassifierType
		{
			get { return ClassifierType.Primitive; }
		}

		/// <summary>
		/// Adds a conversion that is applied when a value is assigned to the target type.
		/// </summary>
		public void AddAssignConversion(ISimpleType target, ITypeConverter converter)
		{
			m_AssignConversions[target] = converter;
		}

		private ITypeConverter GetAssignConverter(IClassifier toType)
		{
			foreach (KeyValuePair<ISimpleType, ITypeConverter> pair in m_AssignConversions)
			{
				if (pair.Key.IsSame(toType))
					return pair.Value;
			}
			return null;
		}

		public override bool ConformsTo(IClassifier classifier)
		{
			return IsA(classifier) || GetAssignConverter(classifier) != null;
		}

		public object AssignConvertAsObject(object value, IClassifier targetType)
		{
			if (value == null || IsSame(targetType))
				return value;
			ITypeConverter converter = GetConverter(targetType);
			if (converter == null)
				throw new InvalidCastException(String.Format("{0} cannot be assigned to {1}", Name, targetType.Name));
			return converter.Convert(value);
		}

		protected override ITypeConverter GetConverter(IClassifier toType)
		{
			ITypeConverter result = GetAssignConverter(toType);
			if (result == null)
				result = base.GetConverter(toType);
			return result;
		}
	}
}
