using System;
using System.Reflection;
using System.Text;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// An attribute of a class or a part of a tuple type. An attribute of a class is added to the
	/// class's features when it is created.
	/// </summary>
	public class UmlAttribute : StructuralFeature, IAttribute
	{
		readonly IClassifier m_Type;
		PropertyInfo m_PropertyInfo;
		bool m_HasUserCode;
		IActivity m_InitialValue;

		public UmlAttribute(IClassifier owner, string name, IClassifier type)
			: base(owner, name)
		{
			m_Type = type;
			UmlClass ownerClass = owner as UmlClass;
			if (ownerClass != null)
				ownerClass.AddFeature(this);
		}

		protected override string GetUmlClassName()
		{
			return "Attribute";
		}

		public override FeatureType FeatureType
		{
			get { return FeatureType.Attribute; }
		}

		public override IClassifier Type_
		{
			get { return m_Type; }
		}

		/// <summary>
		/// The property that implements the attribute, or null.
		/// </summary>
		public PropertyInfo PropertyInfo
		{
			get { return m_PropertyInfo; }
			set { m_PropertyInfo = value; }
		}

		/// <summary>
		/// Whether the property's code was written by hand rather than generated.
		/// </summary>
		public bool HasUserCode
		{
			get { return m_HasUserCode; }
			set { m_HasUserCode = value; }
		}

		/// <summary>
		/// A derived attribute is reverse derived when its property can be set.
		/// </summary>
		public override bool IsReverseDerived
		{
			get { return IsDerived && m_PropertyInfo != null && m_PropertyInfo.CanWrite; }
		}

		/// <summary>
		/// Whether the attribute may hold null: its .NET type is a reference type or Nullable.
		/// </summary>
		public bool AllowNull
		{
			get
			{
				Type objectType = Type_ == null ? null : Type_.ObjectType;
				return objectType == null || !objectType.IsValueType || Eco.Support.TypeSupport.IsNullable(objectType);
			}
		}

		public IActivity InitialValue
		{
			get { return m_InitialValue; }
			set { m_InitialValue = value; }
		}

		public override void CollectCheckSumData(StringBuilder sb)
		{
			base.CollectCheckSumData(sb);
			if (m_InitialValue != null)
				sb.Append(" InitialValue=" + m_InitialValue.Body);
		}
	}
}
