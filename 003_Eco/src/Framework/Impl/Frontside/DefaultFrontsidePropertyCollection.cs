using System;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// The members of one object, each as its property adapter, in the order of the class's
    /// AllStructuralFeatures. The adapters are made on first use and kept, so a member is always
    /// the same element.
    /// </summary>
    public class DefaultFrontsidePropertyCollection : IPropertyCollection
    {
        private readonly DefaultFrontsideLocator m_Locator;
        private readonly IProperty[] m_Properties;

        public DefaultFrontsidePropertyCollection(DefaultFrontsideLocator locator)
        {
            if (locator == null)
                throw new ArgumentNullException("locator");
            m_Locator = locator;
            m_Properties = new IProperty[locator.UmlClass.AllStructuralFeatures.Count];
        }

        public int Count
        {
            get { return m_Properties.Length; }
        }

        public IProperty this[int index]
        {
            get
            {
                if (index < 0 || index >= m_Properties.Length)
                    throw new ArgumentOutOfRangeException("index");
                IProperty result = m_Properties[index];
                if (result == null)
                {
                    result = m_Locator.ClassPolicy.GetMemberPolicy(index).GetPropertyAdapter(m_Locator);
                    m_Properties[index] = result;
                }
                return result;
            }
        }

        /// <summary>
        /// Throws when the feature is not a member of the object's class.
        /// </summary>
        public IProperty this[IStructuralFeature feature]
        {
            get
            {
                if (feature == null)
                    throw new ArgumentNullException("feature");
                int index = feature.IndexInAllStructuralFeatures;
                if (index < 0 || index >= m_Properties.Length || m_Locator.UmlClass.AllStructuralFeatures[index] != feature)
                    throw new ArgumentException(string.Format("{0} is not a member of {1}", feature.Name, m_Locator.UmlClass.Name), "feature");
                return this[index];
            }
        }

        /// <summary>
        /// Null when the class has no member of the name.
        /// </summary>
        public IProperty this[string name]
        {
            get
            {
                IStructuralFeature feature = m_Locator.UmlClass.AllStructuralFeatures.GetItemByName(name);
                if (feature == null)
                    return null;
                return this[feature.IndexInAllStructuralFeatures];
            }
        }

        public IProperty GetByLoopbackIndex(int loopbackIndex)
        {
            return this[m_Locator.UmlClass.GetStructuralFeatureIndexByLoopbackIndex(loopbackIndex)];
        }

        public void SubscribeToPropertyChanged(ISubscriber subscriber)
        {
            if (subscriber != null)
                m_Locator.AnyMemberPublisher.AddSubscription(subscriber);
        }
    }
}
