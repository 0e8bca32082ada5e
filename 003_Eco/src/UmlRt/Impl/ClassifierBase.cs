namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Base of the classifiers other than classes (simple, tuple and collection types): they have
	/// no super or sub types, hold their own features, and make their collection type when first
	/// asked for it.
	/// </summary>
	public abstract class ClassifierBase : UmlRtElementWithSystem
	{
		ICollectionType m_CollectionType;
		protected readonly FeatureCollection m_Features = new FeatureCollection();

		protected ClassifierBase(string name, IEcoTypeSystem typeSystem)
			: base(name, typeSystem)
		{
		}

		public ICollectionType CollectionType
		{
			get
			{
				if (m_CollectionType == null)
					m_CollectionType = new CollectionTypeImpl((IClassifier)this, TypeSystem);
				return m_CollectionType;
			}
		}

		public IClassifierCollection SuperTypes
		{
			get { return ClassifierCollection.Empty; }
		}

		public IClassifierCollection SubTypes
		{
			get { return ClassifierCollection.Empty; }
		}

		public IFeatureCollection Features
		{
			get { return m_Features; }
		}
	}
}
