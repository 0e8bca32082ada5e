using System;
using System.Collections.Generic;
using System.Reflection;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// A tuple type: named parts, each of a classifier. It is either made from parts, or made from
	/// a .NET type whose public properties become the parts.
	/// </summary>
	public class TupleType : ClassifierBase, ITupleType
	{
		readonly Type m_ObjectType;
		readonly StructuralFeatureCollection m_AllStructuralFeatures = new StructuralFeatureCollection();

		/// <summary>
		/// Makes the tuple type of a .NET type. It is entered in typeIndex before its parts are
		/// read, so a property of the type itself finds it; properties whose types are not types of
		/// the model are left out.
		/// </summary>
		public TupleType(string name, Type type, EcoTypeSystem typeSystem, Dictionary<Type, IClassifier> typeIndex)
			: base(name, typeSystem)
		{
			m_ObjectType = type;
			typeIndex[type] = this;
			foreach (PropertyInfo property in type.GetProperties())
			{
				if (property.GetIndexParameters().Length > 0)
					continue;
				IClassifier partType = typeSystem.GetClassifierByType(property.PropertyType);
				if (partType != null)
					AddPart(property.Name, partType);
			}
		}

		/// <summary>
		/// Makes a tuple type from its parts.
		/// </summary>
		public TupleType(string name, IList<ClassifierNamePair> parts, EcoTypeSystem typeSystem)
			: base(name, typeSystem)
		{
			foreach (ClassifierNamePair part in parts)
				AddPart(part.Name, part.Classifier);
		}

		private void AddPart(string name, IClassifier type)
		{
			UmlAttribute part = new UmlAttribute(this, name, type);
			part.Ecoify(m_AllStructuralFeatures.Count);
			m_Features.Add(part);
			m_AllStructuralFeatures.Add(part);
		}

		protected override string GetUmlClassName()
		{
			return "TupleType";
		}

		/// <summary>
		/// The .NET type, or null for a tuple made from parts.
		/// </summary>
		public Type ObjectType
		{
			get { return m_ObjectType; }
		}

		public ClassifierType ClassifierType
		{
			get { return ClassifierType.Tuple; }
		}

		public IStructuralFeatureCollection AllStructuralFeatures
		{
			get { return m_AllStructuralFeatures; }
		}

		public bool IsA(IClassifier classifier)
		{
			return classifier != null && classifier.IsSame(this);
		}

		public bool ConformsTo(IClassifier classifier)
		{
			return IsA(classifier);
		}

		public IClassifier LeastCommonType(IClassifier classifier)
		{
			if (classifier == null)
				return null;
			if (IsA(classifier))
				return classifier;
			if (classifier.IsA(this))
				return this;
			return null;
		}

		public object ConvertAsObject(object value, IClassifier toType)
		{
			if (toType == null)
				throw new ArgumentNullException("toType");
			if (!IsA(toType))
				throw new ArgumentNonConformException(Name, toType.Name);
			return value;
		}
	}
}
