using System;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// The standard types of a type system: the generic collection type, the type of null and the
	/// string type.
	/// </summary>
	public sealed class PredefinedTypes : IEcoPredefinedTypes
	{
		readonly EcoTypeSystem m_TypeSystem;
		readonly ICollectionType m_GenericCollectionType;
		IClass m_NullType;

		public PredefinedTypes(EcoTypeSystem typeSystem)
		{
			m_TypeSystem = typeSystem;
			m_GenericCollectionType = new CollectionTypeImpl(null, typeSystem);
		}

		public ICollectionType GenericCollectionType
		{
			get { return m_GenericCollectionType; }
		}

		/// <summary>
		/// Made on first use.
		/// </summary>
		public IClass NullType
		{
			get
			{
				if (m_NullType == null)
					m_NullType = new NullType(m_TypeSystem);
				return m_NullType;
			}
		}

		public ISimpleType String_
		{
			get { return m_TypeSystem.GetEnsuredSimpleType(typeof(string)); }
		}
	}
}
