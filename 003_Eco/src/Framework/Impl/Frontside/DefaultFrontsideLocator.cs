using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Eco.Cache;
using Eco.FrameworkImpl.Frontside;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// The object itself: the cache's locator of the object, its content that the model class's
    /// generated code reads and writes by loopback index, and its IObject for the framework. The
    /// .NET object of the model class (the loopback) is made on first use when the object was
    /// not created through its constructor.
    /// </summary>
    public class DefaultFrontsideLocator : CacheLocator, IObjectInstance, IContent, IObjectContainer, IStateMachineAccess, INotifyPropertyChanged
    {
        #region Constructor and Fields
        private readonly DefaultFrontsidePolicy m_FrontsidePolicy;
        private readonly IClass m_UmlClass;
        private ILoopBack m_LoopBack;
        private bool m_LoopbackValid;
        private ClassFrontsidePolicy m_ClassPolicy;
        private DefaultFrontsidePropertyCollection m_Properties;
        private Publisher[] m_MemberPublishers;
        private Publisher m_ExistencePublisher;
        private Publisher m_AnyMemberPublisher;
        private PropertyChangedEventHandler m_PropertyChanged;
        private ObjectStateMachine m_StateMachine;

        /// <summary>
        /// owner is the frontside policy of the EcoSpace (the LocatorFactory's LocatorOwner).
        /// </summary>
        public DefaultFrontsideLocator(object owner, IClass umlClass)
        {
            if (umlClass == null)
                throw new ArgumentNullException("umlClass");
            m_FrontsidePolicy = owner as DefaultFrontsidePolicy;
            if (m_FrontsidePolicy == null)
                throw new ArgumentException("The owner of an object must be the frontside policy of its EcoSpace", "owner");
            m_UmlClass = umlClass;
        }
        #endregion

        #region Structure
        public override IClass UmlClass
        {
            get { return m_UmlClass; }
        }

        public DefaultFrontsidePolicy FrontsidePolicy
        {
            get { return m_FrontsidePolicy; }
        }

        public ClassFrontsidePolicy ClassPolicy
        {
            get
            {
                if (m_ClassPolicy == null)
                    m_ClassPolicy = FrontsidePolicy.GetClassPolicy(UmlClass);
                return m_ClassPolicy;
            }
        }

        private ICache Cache
        {
            get { return FrontsidePolicy.Cache; }
        }

        /// <summary>
        /// The .NET object of the model class, or null when none has been made yet.
        /// </summary>
        public ILoopBack LoopBack
        {
            get { return m_LoopBack; }
            set { m_LoopBack = value; }
        }

        /// <summary>
        /// The .NET object of the model class, made from this content when there is none yet.
        /// </summary>
        public ILoopBack EnsuredLoopBack
        {
            get
            {
                if (m_LoopBack == null)
                {
                    ILoopBack loopBack = (ILoopBack)ClassPolicy.CreateFrontendObject(this);
                    if (m_LoopBack == null)
                        m_LoopBack = loopBack;
                    m_LoopbackValid = true;
                }
                return m_LoopBack;
            }
        }
        #endregion

        #region Events
        internal Publisher GetMemberPublisher(int index, bool create)
        {
            if (m_MemberPublishers == null)
            {
                if (!create)
                    return null;
                m_MemberPublishers = new Publisher[UmlClass.AllStructuralFeatures.Count];
            }
            Publisher result = m_MemberPublishers[index];
            if (result == null && create)
            {
                result = new Publisher();
                m_MemberPublishers[index] = result;
            }
            return result;
        }

        internal Publisher AnyMemberPublisher
        {
            get
            {
                if (m_AnyMemberPublisher == null)
                    m_AnyMemberPublisher = new Publisher();
                return m_AnyMemberPublisher;
            }
        }

        private Publisher ExistencePublisher
        {
            get
            {
                if (m_ExistencePublisher == null)
                    m_ExistencePublisher = new Publisher();
                return m_ExistencePublisher;
            }
        }

        /// <summary>
        /// Tells the member's subscribers, the subscribers to any member, and the PropertyChanged
        /// handlers that the member changed.
        /// </summary>
        public void MemberChanged(IStructuralFeature feature)
        {
            Publisher publisher = GetMemberPublisher(feature.IndexInAllStructuralFeatures, false);
            if (publisher != null)
                publisher.Send(this, EventArgs.Empty);
            if (m_AnyMemberPublisher != null)
                m_AnyMemberPublisher.Send(this, EventArgs.Empty);
            PropertyChangedEventHandler handler = m_PropertyChanged;
            if (handler != null)
                handler(EventSender, new PropertyChangedEventArgs(feature.Name));
        }

        /// <summary>
        /// Tells the subscribers to the object itself that it was created, deleted or brought
        /// back.
        /// </summary>
        public void ExistenceChanged()
        {
            if (m_ExistencePublisher != null)
                m_ExistencePublisher.Send(this, EventArgs.Empty);
        }

        private object EventSender
        {
            get { return m_LoopBack != null ? (object)m_LoopBack : this; }
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { m_PropertyChanged += value; }
            remove { m_PropertyChanged -= value; }
        }
        #endregion

        #region IContent
        /// <summary>
        /// Reads the member of the loopback index; a subscriber that is active is subscribed to it.
        /// </summary>
        public object get_MemberByIndex(int index)
        {
            MemberFrontsidePolicy policy = ClassPolicy.GetMemberPolicyByLoopbackIndex(index);
            IAutoSubscriptionService autoSubscription = FrontsidePolicy.AutoSubscriptionService;
            if (autoSubscription != null)
            {
                ISubscriber subscriber = autoSubscription.ActiveSubscriber;
                if (subscriber != null)
                    policy.SubscribeToValue(this, subscriber);
            }
            return policy.RetrieveMemberValue(this);
        }

        public void set_MemberByIndex(int index, object value)
        {
            MemberFrontsidePolicy policy = ClassPolicy.GetMemberPolicyByLoopbackIndex(index);
            if (policy.Feature.IsDerived)
                throw new InvalidOperationException(string.Format("{0}.{1} is derived and cannot be set", UmlClass.Name, policy.Feature.Name));
            policy.ApplyMemberValue(this, value, false);
        }

        public IObjectInstance AsIObject()
        {
            return this;
        }

        public void AssertLoopbackUnassigned()
        {
            if (m_LoopBack != null && m_LoopbackValid)
                throw new InvalidOperationException(string.Format("The {0} object already has its .NET object", UmlClass.Name));
        }

        /// <summary>
        /// Called once the new object's .NET object is made and bound to this content; the
        /// object's state machine, if any, enters its initial states.
        /// </summary>
        public void LoopbackValid()
        {
            if (m_LoopbackValid)
                return;
            m_LoopbackValid = true;
            if (UmlClass.StateMachine != null)
                ((ObjectStateMachine)StateMachine).InitializeObject();
        }
        #endregion

        #region IElement
        public IEcoServiceProvider ServiceProvider
        {
            get { return FrontsidePolicy.ServiceProvider; }
        }

        /// <summary>
        /// The object's .NET object. An object is not assignable.
        /// </summary>
        public object AsObject
        {
            get { return EnsuredLoopBack; }
            set { throw new InvalidOperationException("An object is not assignable"); }
        }

        public IClassifier UmlType
        {
            get { return UmlClass; }
        }

        public ContentType ContentType
        {
            get { return ContentType.Object; }
        }

        /// <summary>
        /// The object as an element is the object itself, which does not change into another.
        /// </summary>
        public bool Mutable
        {
            get { return false; }
        }

        public bool ReadOnly
        {
            get { return true; }
        }

        public bool IsProperty
        {
            get { return false; }
        }

        public IElement CloneValue(bool readOnly)
        {
            if (readOnly)
                return this;
            IElement result = FrontsidePolicy.VariableFactory.CreateVariable(UmlClass);
            result.Assign(this);
            return result;
        }

        public IElementCollection GetAsCollection()
        {
            return (IElementCollection)FrontsidePolicy.VariableFactory.CreateConstant(UmlClass.CollectionType.CollectionKinds.OrderedSetType, new object[] { this });
        }

        public bool IsEqual(IElement element)
        {
            IObject obj = element as IObject;
            return obj != null && object.ReferenceEquals(obj.ObjectInstance, this);
        }

        public int GetIsEqualHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public void Assign(IElement element)
        {
            throw new InvalidOperationException("An object is not assignable");
        }

        /// <summary>
        /// The subscriber is told when the object is deleted or brought back.
        /// </summary>
        public void SubscribeToValue(ISubscriber subscriber)
        {
            if (subscriber != null)
                ExistencePublisher.AddSubscription(subscriber);
        }

        public event EventHandler ValueChanged
        {
            add { ExistencePublisher.Event += value; }
            remove { ExistencePublisher.Event -= value; }
        }

        public T GetValue<T>()
        {
            if (this is T)
                return (T)(object)this;
            object value = EnsuredLoopBack;
            if (value is T)
                return (T)value;
            return default(T);
        }

        public void SetValue<T>(T value)
        {
            throw new InvalidOperationException("An object is not assignable");
        }

        public IList<T> GetAsIList<T>()
        {
            return new List<T>(new T[] { GetValue<T>() });
        }

        IElement IElementProvider.Element
        {
            get { return this; }
        }
        #endregion

        #region IFeatured
        public IPropertyCollection Properties
        {
            get
            {
                if (m_Properties == null)
                    m_Properties = new DefaultFrontsidePropertyCollection(this);
                return m_Properties;
            }
        }
        #endregion

        #region IObject
        public IObjectInstance ObjectInstance
        {
            get { return this; }
        }

        public bool Deleted
        {
            get { return !Cache.Contains(this) || Cache.GetExistenceState(this) == ExistenceState.Deleted; }
        }

        public bool IsDeletable
        {
            get { return !Deleted && NonDeletableReason == null; }
        }

        /// <summary>
        /// The first association end that forbids the delete: an end of a composite aggregation
        /// seen from the part, whose whole still holds the object, does not; an end whose opposite
        /// end is mandatory (lower bound above 0) and single-valued, and that links an object that
        /// is not deleted together with this one, does.
        /// </summary>
        public INonDeletableReason NonDeletableReason
        {
            get
            {
                if (Deleted)
                    return null;
                IStructuralFeatureCollection features = UmlClass.AllStructuralFeatures;
                for (int i = 0; i < features.Count; i++)
                {
                    IAssociationEnd end = features[i] as IAssociationEnd;
                    if (end == null || end.IsDerived || end.OppositeEnd == null)
                        continue;
                    if (end.Aggregation == AggregationKind.Composite)
                        continue;
                    if (!end.OppositeEnd.Multiplicity.IsSingle || end.OppositeEnd.Multiplicity.Lower == 0)
                        continue;
                    if (end.AssociationEndKind != AssociationEndKind.None)
                        continue;
                    foreach (Locator target in LinkedLocators(end))
                        return new NonDeletableReason((IObjectInstance)target, end);
                }
                return null;
            }
        }

        /// <summary>
        /// The locators linked through the end.
        /// </summary>
        private List<Locator> LinkedLocators(IAssociationEnd end)
        {
            List<Locator> result = new List<Locator>();
            ClassPolicy.GetMemberPolicy(end.IndexInAllStructuralFeatures).EnsureContentsCurrent(this);
            object value = Cache.GetCurrentValue(this, end);
            System.Collections.IEnumerable list = value as System.Collections.IEnumerable;
            if (list != null)
            {
                foreach (Locator l in list)
                    result.Add(l);
            }
            else if (value != null)
                result.Add((Locator)value);
            return result;
        }

        /// <summary>
        /// Deletes the object. The class's PreDelete runs first and may refuse; then the parts of
        /// composite aggregations are deleted, the link objects of the object's links are
        /// deleted, and every other link is removed, from both ends. A new object leaves nothing
        /// to save; a stored one is to be deleted by the next save.
        /// </summary>
        public void Delete()
        {
            if (Deleted)
                throw new InvalidOperationException(string.Format("The {0} object is already deleted", UmlClass.Name));
            if (!RunPreDelete())
                return;
            INonDeletableReason reason = NonDeletableReason;
            if (reason != null)
                throw new InvalidOperationException(string.Format("The {0} object cannot be deleted: it is linked through {1}", UmlClass.Name, reason.AssociationEnd.Name));

            Publisher.StartDelayingEvents();
            try
            {
                IStructuralFeatureCollection features = UmlClass.AllStructuralFeatures;
                for (int i = 0; i < features.Count; i++)
                {
                    IAssociationEnd end = features[i] as IAssociationEnd;
                    if (end == null || end.IsDerived)
                        continue;
                    MemberFrontsidePolicy policy = ClassPolicy.GetMemberPolicy(i);
                    List<Locator> targets = LinkedLocators(end);
                    if (targets.Count == 0)
                        continue;
                    if (end.AssociationEndKind == AssociationEndKind.Inner || end.Aggregation == AggregationKind.Composite)
                    {
                        // Link objects and parts go with the object.
                        foreach (Locator target in targets)
                        {
                            DefaultFrontsideLocator t = (DefaultFrontsideLocator)target;
                            if (!t.Deleted)
                                t.Delete();
                        }
                    }
                    else if (end.AssociationEndKind == AssociationEndKind.InnerLink)
                    {
                        // A link object lets go of the objects it links.
                        Cache.SetCurrentValue(this, end, null);
                    }
                    else if (policy is MultAssociationEndFrontsidePolicy)
                        ((MultAssociationEndFrontsidePolicy)policy).Clear(this);
                    else
                        policy.ApplyMemberValue(this, null, false);
                }
                Cache.SetExistenceState(this, ExistenceState.Deleted);
                if (Cache.GetPersistenceState(this) == PersistenceState.New || !UmlClass.Persistent)
                    Cache.SetPersistenceState(this, PersistenceState.Current);
                else
                    Cache.SetPersistenceState(this, PersistenceState.Modified);
            }
            finally
            {
                Publisher.StopDelayingEvents();
            }
        }

        /// <summary>
        /// Runs the class's PreDelete, if it has one; false when a PreDelete(ref bool) said no.
        /// </summary>
        private bool RunPreDelete()
        {
            MethodInfo preDelete = ClassPolicy.GetPreDeleteMethod();
            if (preDelete == null)
                return true;
            object[] arguments = preDelete.GetParameters().Length == 0 ? new object[0] : new object[] { true };
            try
            {
                preDelete.Invoke(EnsuredLoopBack, arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            return arguments.Length == 0 || (bool)arguments[0];
        }

        /// <summary>
        /// Loads the members of a stored object that are not in the cache.
        /// </summary>
        public void EnsureFetched()
        {
            IStructuralFeatureCollection features = UmlClass.AllStructuralFeatures;
            for (int i = 0; i < features.Count; i++)
                if (!features[i].IsDerived)
                    ClassPolicy.GetMemberPolicy(i).EnsureContentsCurrent(this);
        }

        public IObjectList GetAsList()
        {
            return FrontsidePolicy.LocatorCollectionToIObjectList(new Locator[] { this }, UmlClass);
        }

        /// <summary>
        /// The value of the class's default string representation expression when it has one;
        /// else the .NET object's own ToString when its class has one; else the class name and
        /// the id's key.
        /// </summary>
        public string DefaultStringRepresentation
        {
            get
            {
                string expression = UmlClass.DefaultStringRepresentation;
                if (!string.IsNullOrEmpty(expression) && FrontsidePolicy.OclService != null)
                {
                    IElement result = FrontsidePolicy.OclService.Evaluate(this, expression);
                    object value = result == null ? null : result.AsObject;
                    return value == null ? string.Empty : value.ToString();
                }
                object loopBack = EnsuredLoopBack;
                MethodInfo toString = loopBack.GetType().GetMethod("ToString", Type.EmptyTypes);
                if (toString != null && toString.DeclaringType != typeof(object))
                    return loopBack.ToString();
                return string.Format("{0} {1}", UmlClass.Name, Id == null ? null : Id.Key);
            }
        }

        /// <summary>
        /// An object element holds one object.
        /// </summary>
        public int Count
        {
            get { return 1; }
        }

        public void Clear()
        {
            throw new InvalidOperationException("An object is not a reference and cannot be cleared");
        }
        #endregion

        #region IObjectInstance
        public IObjectStateMachine StateMachine
        {
            get
            {
                if (m_StateMachine == null && UmlClass.StateMachine != null)
                    m_StateMachine = new ObjectStateMachine(this);
                return m_StateMachine;
            }
        }

        public bool IsNullInstance
        {
            get { return false; }
        }

        /// <summary>
        /// Calls the method of the object's .NET object with the name and as many parameters.
        /// </summary>
        public object Invoke(IMethod method, IElement[] arguments)
        {
            if (method == null)
                throw new ArgumentNullException("method");
            if (arguments == null)
                arguments = new IElement[0];
            object target = EnsuredLoopBack;
            MethodInfo found = null;
            foreach (MethodInfo mi in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                if (mi.Name == method.Name && mi.GetParameters().Length == arguments.Length)
                {
                    found = mi;
                    break;
                }
            if (found == null)
                throw new InvalidOperationException(string.Format("{0} has no method {1} with {2} parameters", UmlClass.Name, method.Name, arguments.Length));
            object[] values = new object[arguments.Length];
            for (int i = 0; i < arguments.Length; i++)
                values[i] = arguments[i] == null ? null : arguments[i].AsObject;
            try
            {
                return found.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Calls the method with the reads made subscribed to valueChangeSubscriber.
        /// </summary>
        public object InvokeQuery(IMethod method, IElement[] arguments, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
        {
            IAutoSubscriptionService autoSubscription = FrontsidePolicy.AutoSubscriptionService;
            if (autoSubscription == null || valueChangeSubscriber == null)
                return Invoke(method, arguments);
            using (autoSubscription.StartSubscribe(valueChangeSubscriber))
                return Invoke(method, arguments);
        }
        #endregion

        #region IStateMachineAccess
        public IObjectInstance GetOwner()
        {
            return this;
        }

        /// <summary>
        /// Writes the state's attribute values into the object.
        /// </summary>
        public void SetState(IState state)
        {
            foreach (IStateRepresentationPart part in state.Representation)
                ClassPolicy.GetMemberPolicy(part.Attribute.IndexInAllStructuralFeatures).ApplyMemberValue(this, part.Value, true);
        }

        public IUndoService UndoService
        {
            get { return FrontsidePolicy.UndoService; }
        }
        #endregion
    }
}
