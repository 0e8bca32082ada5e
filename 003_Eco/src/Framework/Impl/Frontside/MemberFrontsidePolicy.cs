using System;
using System.Reflection;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Per-member policy of one class: reads and writes the member of an object through the cache,
    /// hands out the property adapter, and keeps the member's change events of each object.
    /// </summary>
    public abstract class MemberFrontsidePolicy
    {
        #region Constructor and Fields
        private readonly IStructuralFeature m_Feature;
        private readonly ClassFrontsidePolicy m_Owner;
        private bool m_PropertyLookedUp = false;
        private PropertyInfo m_PropertyInfo = null;

        protected MemberFrontsidePolicy(IStructuralFeature feature, ClassFrontsidePolicy owner)
        {
            if (feature == null)
                throw new ArgumentNullException("feature");
            if (owner == null)
                throw new ArgumentNullException("owner");
            m_Feature = feature;
            m_Owner = owner;
        }
        #endregion

        #region Structure
        public ClassFrontsidePolicy Owner
        {
            get { return m_Owner; }
        }

        public virtual IStructuralFeature Feature
        {
            get { return m_Feature; }
        }

        public ICache GetCache()
        {
            return Owner.GetCache();
        }

        protected DefaultFrontsidePolicy FrontsidePolicy
        {
            get { return Owner.Owner; }
        }
        #endregion

        #region Getter and setter of the class
        /// <summary>
        /// The property of the class's .NET type that has the member's name, looked up once; null
        /// for a class without a .NET type or without such a property.
        /// </summary>
        private PropertyInfo GetPropertyInfo()
        {
            if (!m_PropertyLookedUp)
            {
                Type objectType = Owner.UmlClass.ObjectType;
                if (objectType != null)
                {
                    try
                    {
                        m_PropertyInfo = objectType.GetProperty(m_Feature.Name, BindingFlags.Public | BindingFlags.Instance);
                    }
                    catch (AmbiguousMatchException)
                    {
                        m_PropertyInfo = null;
                    }
                }
                m_PropertyLookedUp = true;
            }
            return m_PropertyInfo;
        }

        /// <summary>
        /// True when reads through the element go through the class's own property, so that code
        /// the class puts in its getter runs.
        /// </summary>
        public bool UseGetter
        {
            get
            {
                PropertyInfo pi = GetPropertyInfo();
                return pi != null && pi.CanRead && pi.GetIndexParameters().Length == 0;
            }
        }

        /// <summary>
        /// True when writes through the element go through the class's own property setter.
        /// </summary>
        public bool UseSetter
        {
            get
            {
                PropertyInfo pi = GetPropertyInfo();
                return pi != null && pi.CanWrite && pi.GetSetMethod() != null && pi.GetIndexParameters().Length == 0;
            }
        }

        /// <summary>
        /// True when the member's .NET type can hold null (a reference type or a Nullable).
        /// </summary>
        public bool TypeHandlesNull
        {
            get
            {
                PropertyInfo pi = GetPropertyInfo();
                Type t = pi != null ? pi.PropertyType : Feature.Type_.ObjectType;
                if (t == null)
                    return true;
                return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
            }
        }

        public object RetrieveMemberValueViaGetter(DefaultFrontsideLocator locator)
        {
            try
            {
                return GetPropertyInfo().GetValue(locator.EnsuredLoopBack, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public void ApplyMemberValueViaSetter(DefaultFrontsideLocator locator, object value)
        {
            try
            {
                GetPropertyInfo().SetValue(locator.EnsuredLoopBack, value, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
        #endregion

        #region Values
        public abstract IProperty GetPropertyAdapter(DefaultFrontsideLocator locator);

        /// <summary>
        /// The member's value as the object's code sees it.
        /// </summary>
        public virtual object RetrieveMemberValue(DefaultFrontsideLocator locator)
        {
            EnsureContentsCurrent(locator);
            return GetCache().GetCurrentValue(locator, Feature);
        }

        /// <summary>
        /// Writes the value into the cache. CallerStateMachine is true when the object's state
        /// machine makes the change.
        /// </summary>
        public virtual void ApplyMemberValue(Locator locator, object value, bool CallerStateMachine)
        {
            EnsureWritable(locator);
            GetCache().SetCurrentValue(locator, Feature, value);
        }

        /// <summary>
        /// Throws when the member cannot be written on the object: the member is derived or the
        /// object is deleted.
        /// </summary>
        protected void EnsureWritable(Locator locator)
        {
            if (Feature.IsDerived)
                throw new InvalidOperationException(string.Format("{0}.{1} is derived and cannot be set", Feature.Owner.Name, Feature.Name));
            EnsureNotDeleted(locator);
        }

        protected void EnsureNotDeleted(Locator locator)
        {
            if (GetCache().GetExistenceState(locator) == ExistenceState.Deleted)
                throw new InvalidOperationException(string.Format("Object of class {0} is deleted; member {1} cannot be accessed", Owner.UmlClass.Name, Feature.Name));
        }

        /// <summary>
        /// Fetches the member from persistent storage when the object is stored and the member is
        /// not loaded in the cache.
        /// </summary>
        public void EnsureContentsCurrent(Locator locator)
        {
            ICache cache = GetCache();
            if (cache.GetExistenceState(locator) == ExistenceState.Deleted)
                throw new InvalidOperationException(string.Format("Object of class {0} is deleted; member {1} cannot be accessed", Owner.UmlClass.Name, Feature.Name));
            if (!Feature.Persistent || Feature.IsDerived)
                return;
            PersistenceState state = cache.GetPersistenceState(locator);
            if (state == PersistenceState.New || state == PersistenceState.Transient)
                return;
            if (cache.GetMemberPersistenceState(locator, Feature) != PersistenceState.Invalid)
                return;
            IPersistenceHandler handler = FrontsidePolicy.PersistenceHandler;
            if (handler != null)
                handler.Fetch(new Locator[] { locator }, new int[] { Feature.IndexInAllStructuralFeatures }, FrontsidePolicy.FetchStrategy);
        }

        public virtual bool GetIsReadOnly(Locator locator)
        {
            return Feature.IsDerived || GetCache().GetExistenceState(locator) == ExistenceState.Deleted;
        }

        /// <summary>
        /// Ends a change of the member made in several steps: the member's subscribers are told.
        /// </summary>
        public virtual void EndModify(Locator locator)
        {
            ((DefaultFrontsideLocator)locator).MemberChanged(Feature);
        }
        #endregion

        #region Events
        public void AddValueChanged(Locator locator, EventHandler handler)
        {
            ((DefaultFrontsideLocator)locator).GetMemberPublisher(Feature.IndexInAllStructuralFeatures, true).Event += handler;
        }

        public void RemoveValueChanged(Locator locator, EventHandler handler)
        {
            Publisher publisher = ((DefaultFrontsideLocator)locator).GetMemberPublisher(Feature.IndexInAllStructuralFeatures, false);
            if (publisher != null)
                publisher.Event -= handler;
        }

        public virtual void SubscribeToValue(Locator locator, ISubscriber subscriber)
        {
            if (subscriber == null)
                return;
            ((DefaultFrontsideLocator)locator).GetMemberPublisher(Feature.IndexInAllStructuralFeatures, true).AddSubscription(subscriber);
        }
        #endregion
    }
}
