using System;
using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// The type of a collection, named "Collection(element type name)". The generic collection type
	/// has no element type and is named "Collection"; every collection conforms to it.
	/// </summary>
	public class CollectionTypeImpl : ClassifierBase, ICollectionType, ICollectionKinds
	{
		readonly IClassifier m_ElementType;
		Type m_ObjectType;

		public CollectionTypeImpl(IClassifier elementType, IEcoTypeSystem typeSystem)
			: base(elementType == null ? "Collection" : "Collection(" + elementType.Name + ")", typeSystem)
		{
			m_ElementType = elementType;
		}

		protected override string GetUmlClassName()
		{
			return "CollectionType";
		}

		public IClassifier ElementType
		{
			get { return m_ElementType; }
		}

		/// <summary>
		/// The type system has one collection type per element type, which serves for every kind
		/// of collection of it; so the collection type is its own kinds.
		/// </summary>
		public ICollectionKinds CollectionKinds
		{
			get { return this; }
		}

		/// <summary>
		/// The ordered-set type of the element type is this collection type (see CollectionKinds).
		/// </summary>
		public ICollectionType OrderedSetType
		{
			get { return this; }
		}

		/// <summary>
		/// IList&lt;T&gt; of the element's .NET type, or IList when it has none.
		/// </summary>
		public Type ObjectType
		{
			get
			{
				if (m_ObjectType == null)
				{
					if (m_ElementType != null && m_ElementType.ObjectType != null)
						m_ObjectType = typeof(IList<>).MakeGenericType(m_ElementType.ObjectType);
					else
						m_ObjectType = typeof(IList);
				}
				return m_ObjectType;
			}
		}

		public ClassifierType ClassifierType
		{
			get { return ClassifierType.Collection; }
		}

		/// <summary>
		/// Collection types are the same when their element types are.
		/// </summary>
		public override bool IsSame(IModelElement element)
		{
			ICollectionType other = element as ICollectionType;
			if (other == null || other.TypeSystem != TypeSystem)
				return false;
			if (m_ElementType == null || other.ElementType == null)
				return m_ElementType == null && other.ElementType == null;
			return m_ElementType.IsSame(other.ElementType);
		}

		public override int GetIsSameHashCode()
		{
			return m_ElementType == null ? 17 : m_ElementType.GetIsSameHashCode() ^ 0x5a5a5a5a;
		}

		/// <summary>
		/// A collection is a collection of a type that its element type is.
		/// </summary>
		public bool IsA(IClassifier classifier)
		{
			ICollectionType other = classifier as ICollectionType;
			if (other == null || other.TypeSystem != TypeSystem)
				return false;
			if (other.ElementType == null)
				return true;
			return m_ElementType != null && m_ElementType.IsA(other.ElementType);
		}

		/// <summary>
		/// A collection conforms to a collection whose element type its elements conform to.
		/// </summary>
		public bool ConformsTo(IClassifier classifier)
		{
			ICollectionType other = classifier as ICollectionType;
			if (other == null || other.TypeSystem != TypeSystem)
				return false;
			if (other.ElementType == null)
				return true;
			return m_ElementType != null && m_ElementType.ConformsTo(other.ElementType);
		}

		public IClassifier LeastCommonType(IClassifier classifier)
		{
			if (classifier == null)
				return null;
			if (ConformsTo(classifier))
				return classifier;
			if (classifier.ConformsTo(this))
				return this;
			ICollectionType other = classifier as ICollectionType;
			if (other == null)
				return null;
			IClassifier elementType = null;
			if (m_ElementType != null && other.ElementType != null)
				elementType = m_ElementType.LeastCommonType(other.ElementType);
			if (elementType != null)
				return elementType.CollectionType;
			return TypeSystem.PredefinedTypes.GenericCollectionType;
		}

		public object ConvertAsObject(object value, IClassifier toType)
		{
			if (toType == null)
				throw new ArgumentNullException("toType");
			if (!ConformsTo(toType))
				throw new ArgumentNonConformException(Name, toType.Name);
			return value;
		}
	}
}
