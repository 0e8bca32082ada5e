/*
 * Keeps one extent list per model class, holding the existing instances of that class and its
 * subclasses, and fills each list only when it is first asked for. A list is copied from the
 * nearest superclass extent that is already loaded well enough. Failing that, it is built from the
 * cache's locators. For all instances of a persistent class in a persistent system, it is instead
 * fetched from storage and merged with dirty objects. Once loaded, the lists follow cache events:
 * existence changes and added locators update the object's class and every superclass, and extent
 * invalidation marks one list stale. DoActivate must run before any query, because it builds the
 * array and hooks the events that DoDeactivate unhooks.
 */
using System;
using System.Collections.Generic;

using Eco.DataRepresentation;
using Eco.Cache;
using Eco.Persistence;
using Eco.ObjectRepresentation.Impl;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.Subscription;
using Eco.Framework;
using ExistenceState = Eco.Cache.ExistenceState;

namespace Eco.Services.Impl
{
    /// <summary>
    /// Serves the IExtentService queries and also acts as the IElementImplContext of its own extent
    /// lists, which is why the constructor of each ExtentClassImpl receives this instance.
    /// </summary>
    public sealed class ExtentServiceImpl : EcoSpacePartWithTypeSystem, IExtentService, IElementImplContext
    {
        public ExtentServiceImpl(IEcoTypeSystem typeSystem): base(typeSystem)
        {
        }

        /// <summary>
        /// Entry i is built for TypeSystem.AllClasses[i] but is looked up everywhere by
        /// InternalIndex, so the two numbers must agree for every class. The array is null while
        /// the service is inactive.
        /// </summary>
        private ExtentClassImpl[] m_Extents;
        private IObjectFactoryService m_ObjectFactory;
        private IVariableFactoryService m_VariableFactory;
        private IAutoSubscriptionService m_AutoSubscriptionService;
        private IPersistenceHandler m_PersistenceHandler;
        private IVersionService m_VersionService;
        private ICache m_Cache;
        private IDirtyListService m_DirtyListService;
        private IObjectRepresentationProvider m_ObjectRepresentationProvider;
        private IEcoServiceProvider m_ServiceProvider;
        private IAsyncSupportService m_AsyncSupportService;

        public IEcoServiceProvider ServiceProvider
        {
            set { m_ServiceProvider = value; }
            get { return m_ServiceProvider; }
        }

        #region EcoSpacePartWithTypeSystem overrides
        public IObjectFactoryService ObjectFactory
        {
            set { m_ObjectFactory = value; }
            get { return m_ObjectFactory; }
        }
        public IVariableFactoryService VariableFactory
        {
            set { m_VariableFactory = value; }
            get { return m_VariableFactory; }
        }
        public IAutoSubscriptionService AutoSubscriptionService
        {
            set { m_AutoSubscriptionService = value; }
            get { return m_AutoSubscriptionService; }
        }
        public IPersistenceHandler PersistenceHandler
        {
            set { m_PersistenceHandler = value; }
            get { return m_PersistenceHandler; }
        }
        public IVersionService VersionService
        {
            set { m_VersionService = value; }
            get { return m_VersionService; }
        }
        public ICache Cache
        {
            set { m_Cache = value; }
            get { return m_Cache; }
        }
        public IDirtyListService DirtyListService
        {
            set { m_DirtyListService = value; }
            get { return m_DirtyListService; }
        }
        public IObjectRepresentationProvider ObjectRepresentationProvider
        {
            set { m_ObjectRepresentationProvider = value; }
            get { return m_ObjectRepresentationProvider; }
        }

        /// <summary>
        /// Rejects activation when a required service is missing, then creates the extents and
        /// attaches the cache handlers. VariableFactory and AsyncSupportService are not checked
        /// here; they are read only when a persistent extent is fetched.
        /// </summary>
        protected override void DoActivate()
        {
            EnsurePropertySet(ObjectFactory, "ObjectFactory");
            EnsurePropertySet(PersistenceHandler, "PersistenceHandler");
            EnsurePropertySet(Cache, "Cache");
            EnsurePropertySet(DirtyListService, "DirtyListService");
            EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
            EnsurePropertySet(VersionService, "VersionService");
            EnsurePropertySet(AutoSubscriptionService, "AutoSubscriptionService");

            // Every extent starts Invalid, so the first query of any class goes through a full
            // load.
            m_Extents = new ExtentClassImpl[TypeSystem.AllClasses.Count];
            	for (int i = TypeSystem.AllClasses.Count; i-- > 0; )
			m_Extents[i] = new ExtentClassImpl(this, TypeSystem.AllClasses[i]);

            // The handlers are attached only after the array is complete, so an early cache event
            // cannot index a null array.
            Cache.ExistenceChanged += ExistenceChanged;
            Cache.LocatorAdded += LocatorAdded;
            Cache.ExtentInvalidated += new ExtentChangedEventHandler(ExtentInvalidated);
        }

        /// <summary>
        /// Only this class's extent is marked stale; its contents are kept. Changed() then tells
        /// the list's listeners to re-read it, and their next query reloads it through
        /// EnsuredExtentForClass.
        /// </summary>
        private void ExtentInvalidated(IClass c)
        {
            ExtentClassImpl extent = m_Extents[c.InternalIndex];
            extent.MarkInvalid();
            extent.InternalList.Changed();
        }

        /// <summary>
        /// Removing a newly created delegate detaches the earlier handler, because delegates
        /// compare equal by target and method.
        /// </summary>
        protected override void DoDeactivate()
        {
            Cache.ExistenceChanged -= ExistenceChanged;
            Cache.LocatorAdded -= LocatorAdded;
            Cache.ExtentInvalidated -= new ExtentChangedEventHandler(ExtentInvalidated);

            m_Extents = null;
        }
        #endregion

        /// <summary>
        /// Invalid means the contents must be rebuilt before use. Loaded means the list holds the
        /// instances the cache knows of. All means the list also holds instances that exist only in
        /// storage.
        /// </summary>
        private enum ExtentState { Invalid, Loaded, All };

        /// <summary>
        /// Callers cannot add to or insert into the list directly; its contents change only through
        /// the Internal* methods and MakeLike. RemoveAt is the exception, and it deletes the object
        /// instead of editing the list.
        /// </summary>
        private sealed class ExtentListImpl : ObjectCollectionImpl
        {
            public ExtentListImpl(IElementImplContext elementImplContext, 
                                  ICollectionType umlCollectionType,
                                  Object initialValue)
                : base(elementImplContext, umlCollectionType, initialValue)
            {
                if (elementImplContext == null)
                    throw new System.ArgumentNullException("elementImplContext");
            }

            public override bool ReadOnly
            {
                get { return (true); }
            }
            public override bool SupportsAddNew
            {
                get { return !UmlClass.IsAbstract; }
            }
            public override bool SupportsRemoveAt
            {
                get { return true; }
            }
            /// <summary>
            /// The sendValueChanged flag is ignored. The list is left as it is, and only the object
            /// at the index is deleted.
            /// </summary>
            public override void InternalRemoveAt(int index, bool sendValueChanged)
            {
                //Extent lists take care of implementation themselves
                this[index].Delete();
            }

            public override bool Mutable
            {
                get { return true; }
            }
            /// <summary>
            /// The value is fixed at true, and any attempt to set it throws
            /// InvalidOperationException.
            /// </summary>
            public override bool RemoveDeletedObjects
            {
                get { return true; }
                set { throw new System.InvalidOperationException(); }
            }

            /// <summary>
            /// These overloads pass true, so each single add, remove or clear notifies listeners.
            /// MakeLike uses the false form so that a whole batch raises one notification.
            /// </summary>
            public void InternalAdd(IObjectInstance obj)
            {
                InternalAdd(obj, true);
            }
            public void InternalRemove(IObjectInstance obj)
            {
                InternalRemove(obj, true);
            }
            public void InternalClear()
            {
                InternalClear(true);
            }

            /// <summary>
            /// Turns this list into the members of objects that are this class or a subclass of it.
            /// Example: this list holds {a, b} and objects holds {b, c}, where c's class IsA this
            /// class; a is removed, c is added, and one change notification follows. A superclass
            /// extent can therefore be passed in, and its foreign types are filtered out.
            /// </summary>
            public void MakeLike(IObjectList objects)
            {
                if (objects == null)
                    throw new System.ArgumentNullException("objects");
                bool changed = false;
                lock (this)
                {
                    IObjectList thisList = this;
                    List<IObjectInstance> toBeDeleted = new List<IObjectInstance>();
                    // Removals are collected first, so that deleting entries does not shift the
                    // indexes still being scanned.
                    for (int i = Count; i-- > 0; )
                    {
                        if (!objects.Contains(thisList[i]))
                            toBeDeleted.Add(thisList[i]);
                    }
                    foreach (IObjectInstance obj in toBeDeleted)
                    {
                        InternalRemove(obj, false);
                        changed = true;
                    }
                    for (int i = 0; i < objects.Count; i++)
                    {
                        IObjectInstance obj = (IObjectInstance)objects.InternalGet(i);
                        // The type test drops objects of unrelated classes, and the Contains test
                        // stops an object already present from being added twice.
                        if (obj.UmlClass.IsA(UmlClass) && !thisList.Contains(obj))
                        {
                            InternalAdd(obj, false);
                            changed = true;
                        }
                    }
                }
                // The notification is raised after the lock is released, and only if at least one
                // entry changed.
                if (changed)
                    OnValueChanged();
            }
            /// <summary>
            /// Lets the owner notify listeners without editing the list; ExtentInvalidated uses
            /// this after marking the extent stale.
            /// </summary>
            public void Changed()
            {
                OnValueChanged();
            }
        }

        /// <summary>
        /// Holds one class's extent list, its load state and two publishers. The publishers serve
        /// subscribers to additions and removals of that class's instances.
        /// </summary>
        private sealed class ExtentClassImpl
        {
            private ExtentListImpl m_List;
            private readonly IClass m_Class;
            public IClass Class
            {
                get { return m_Class; }
            }
            private ExtentState m_State = ExtentState.Invalid;
            private Publisher m_ObjectAddedPublisher = new Publisher();
            private Publisher m_ObjectRemovedPublisher = new Publisher();

            public ExtentClassImpl(IElementImplContext elementImplContext, IClass class_)
            {
                m_Class = class_;
                m_List = new ExtentListImpl(elementImplContext, m_Class.CollectionType.CollectionKinds.OrderedSetType, null);
            }

            public ExtentState State
            {
                get { return m_State; }
            }

            /// <summary>
            /// Passing true marks the extent All; passing false marks it Loaded.
            /// </summary>
            public void MakeLikeObjectList(IObjectList objectList, bool all)
            {
                m_List.MakeLike(objectList);
                m_State = all ? ExtentState.All : ExtentState.Loaded;
            }

            internal ExtentListImpl InternalList
            {
                get { return m_List; }
            }
            public IObjectList ExtentList
            {
                get { return m_List; }
            }

            public Publisher ObjectAddedPublisher
            {
                get { return m_ObjectAddedPublisher; }
            }
            public Publisher ObjectRemovedPublisher
            {
                get { return m_ObjectRemovedPublisher; }
            }

            /// <summary>
            /// Empties the list and notifies its listeners, then marks the extent Invalid so the
            /// next query rebuilds it.
            /// </summary>
            public void Unload()
            {
                m_List.InternalClear();
                MarkInvalid();
            }
            public void MarkInvalid()
            {
                m_State = ExtentState.Invalid;
            }

            /// <summary>
            /// An Invalid list is not edited, since it will be rebuilt anyway. Both publishers
            /// still fire in every state, so subscribers hear of each change even for extents that
            /// were never loaded.
            /// </summary>
            public void ObjectAffected(IObjectInstance obj, bool exists)
            {
                if (exists)
                {
                    if (State != ExtentState.Invalid)
                        m_List.InternalAdd(obj);      // Is automatically discarded if not of right type
                    m_ObjectAddedPublisher.Send(this, new ElementChangedEventArgs(obj));
                }
                else
                {
                    if (State != ExtentState.Invalid)
                        m_List.InternalRemove(obj);      // Is automatically discarded if not present
                    m_ObjectRemovedPublisher.Send(this, new ElementChangedEventArgs(obj));
                }
            }
        }

        /// <summary>
        /// Returns the same list object for a class on every call, reloading it in place when its
        /// state is too weak. When all is true, only All counts as good enough. Example: B's
        /// superclass A is All and B is Invalid; AllInstances(B) copies A's list, filtered to B,
        /// and marks B All without touching storage or the cache.
        /// </summary>
        private IObjectList EnsuredExtentForClass(IClass c, bool all)
        {
            if (c == null)
                throw new ArgumentNullException("c");

            ExtentClassImpl ec = m_Extents[c.InternalIndex];

            if (ec.State == ExtentState.Invalid || (all && ec.State != ExtentState.All))
            {

                ExtentClassImpl ecSubClass = ClosestUseableExtent(c, all);
                if (ecSubClass != null)
                {
                    ec.MakeLikeObjectList(ecSubClass.ExtentList, ecSubClass.State == ExtentState.All);
                }
                else
                {
                    // In a non-persistent system, or for a transient class, the cache holds every
                    // instance. Its existing locators are therefore the complete set, and the
                    // extent is marked All.
                    if (!PersistenceHandler.IsPersistent || !c.Persistent)
                    {
                        ec.MakeLikeObjectList(ObjectRepresentationProvider.LocatorCollectionToIObjectList(LocatorListForClassFromCache(c), c), true);
                    }
                    else
                    {
                        // When all is requested and the cache extent is current, this falls
                        // through to the cache-only branch, and the extent is then marked Loaded
                        // rather than All.
                        if (all && !Cache.GetExtentIsCurrent(c))
                        {
                            // When the caller is already running asynchronously, the fetch is done
                            // here before the method returns.
                            if (AsyncSupportService.CurrentContextIsAsync)
                            {
                                ec.MakeLikeObjectList(FetchAdjustedClassList(c), true);
                                Cache.SetExtentCurrent(c);
                            }
                            else
                            {
                                // Otherwise the caller gets an emptied list at once, and a
                                // background task fills it later. The task raises one change
                                // notification when it replaces the contents. Both the extent and
                                // the cache are marked complete before the task runs, so a
                                // repeated request during the fetch finds the extent All and does
                                // not fetch again.
                                ec.MakeLikeObjectList(VariableFactory.CreateTypedObjectList(c, false), true);
                                Cache.SetExtentCurrent(c);

                                AsyncSupportService.PerformTaskAsync(delegate()
                                {
                                    ec.MakeLikeObjectList(FetchAdjustedClassList(c), true);
                                    Cache.SetExtentCurrent(c);
                                });
                            }
                        }
                        else
                        {
                            ec.MakeLikeObjectList(ObjectRepresentationProvider.LocatorCollectionToIObjectList(LocatorListForClassFromCache(c), c), false);
                        }
                    }
                }
            }
            return ec.ExtentList;
        }

        /// <summary>
        /// Scans every locator in the cache and keeps those that exist and whose class is fillClass
        /// or a subclass of it. Its cost grows with the size of the whole cache.
        /// </summary>
        private ICollection<Locator> LocatorListForClassFromCache(IClass fillClass)
        {
            List<Locator> list = new List<Locator>();
            foreach (Locator locator in Cache.GetAllLocators())
            {
                if (Cache.GetExistenceState(locator) == ExistenceState.Exists && Cache.GetUmlClass(locator).IsA(fillClass))
                    list.Add(locator);
            }
            return list;
        }

        /// <summary>
        /// The storage result is extended with dirty objects of the class that exist in the cache
        /// and were not fetched. This way instances that are still unsaved appear in the extent
        /// too.
        /// </summary>
        private IObjectList FetchAdjustedClassList(IClass fillClass)
        {
            AbstractCondition condition = new AllInstancesCondition(fillClass.InternalIndex, Int32.MaxValue);

            IObjectList fetchedList = ObjectRepresentationProvider.LocatorCollectionToIObjectList(PersistenceHandler.GetAllWithCondition(condition, -1, 0), fillClass);
            foreach (IObjectInstance dirtyObject in DirtyListService.AllDirtyObjects())
            {
                if (dirtyObject.UmlClass.IsA(fillClass) &&
                    Cache.GetExistenceState(ObjectRepresentationProvider.LocatorForIObject(dirtyObject)) == ExistenceState.Exists &&
                    !fetchedList.Contains(dirtyObject))
                    fetchedList.Add(dirtyObject);
            }
            return fetchedList;
        }

        /// <summary>
        /// The walk starts at c's superclass, never at c itself, and returns the nearest ancestor
        /// that qualifies. An all request needs an All ancestor; otherwise Loaded or All is enough.
        /// It returns null when no ancestor qualifies.
        /// </summary>
        private ExtentClassImpl ClosestUseableExtent(IClass c, bool all)
        {
            if (c == null)
                throw new System.ArgumentNullException("c");
            while (c.SuperClass != null)
            {
                c = c.SuperClass;
                ExtentClassImpl ec = m_Extents[c.InternalIndex];
                if (ec.State == ExtentState.All ||
                    (!all && ec.State == ExtentState.Loaded))
                    return ec;
            }

            return null;
        }

        /// <summary>
        /// Asks for every instance, including those still only in storage.
        /// </summary>
        IObjectList IExtentService.AllInstances(IClass c)
        {
            EnsureActive();
            return EnsuredExtentForClass(c, true);
        }
        /// <summary>
        /// A type or name that resolves to no class yields null here, which EnsuredExtentForClass
        /// rejects with ArgumentNullException.
        /// </summary>
        IObjectList IExtentService.AllInstances(Type t)
        {
            EnsureActive();
            IClass c = TypeSystem.GetClassifierByType(t) as IClass;
            return (this as IExtentService).AllInstances(c);
        }

        IObjectList IExtentService.AllInstances(string className)
        {
            EnsureActive();
            IClass c = TypeSystem.GetClassifierByName(className) as IClass;
            return (this as IExtentService).AllInstances(c);
        }
        /// <summary>
        /// Wraps the untyped extent as a typed list for T.
        /// </summary>
        IEcoList<T> IExtentService.AllInstances<T>()
        {
            IObjectList ol = (this as IExtentService).AllInstances(typeof(T));
            return ol.GetAsEcoList<T>();
        }


        /// <summary>
        /// Asks only for the instances the cache already knows of, so storage is never queried.
        /// </summary>
        IObjectList IExtentService.AllLoadedInstances(IClass c)
        {
            EnsureActive();
            return EnsuredExtentForClass(c, false);
        }
        IObjectList IExtentService.AllLoadedInstances(Type t)
        {
            EnsureActive();
            IClass c = TypeSystem.GetClassifierByType(t) as IClass;
            return (this as IExtentService).AllLoadedInstances(c);
        }

        IObjectList IExtentService.AllLoadedInstances(string className)
        {
            EnsureActive();
            IClass c = TypeSystem.GetClassifierByName(className) as IClass;
            return (this as IExtentService).AllLoadedInstances(c);
        }
        IEcoList<T> IExtentService.AllLoadedInstances<T>()
        {
            IObjectList ol = (this as IExtentService).AllLoadedInstances(typeof(T));
            return ol.GetAsEcoList<T>();
        }

        /// <summary>
        /// LocatorAffected notifies the extent of the object's class and every superclass. A
        /// subscriber to a class is therefore told about instances of its subclasses as well.
        /// </summary>
        void IExtentService.SubscribeToObjectAdded(ISubscriber subscriber, IClass c)
        {
            if (c == null)
                throw new System.ArgumentNullException("c");

            EnsureActive();
            m_Extents[c.InternalIndex].ObjectAddedPublisher.AddSubscription(subscriber);
        }
        void IExtentService.SubscribeToObjectAdded(ISubscriber subscriber, Type t)
        {
            EnsureActive();
            IClass c = TypeSystem.GetClassifierByType(t) as IClass;
            (this as IExtentService).SubscribeToObjectAdded(subscriber, c);
        }
        void IExtentService.SubscribeToObjectAdded(ISubscriber subscriber, string className)
        {
            EnsureActive();
            IClass c = TypeSystem.GetClassifierByName(className) as IClass;
            (this as IExtentService).SubscribeToObjectAdded(subscriber, c);
        }

        void IExtentService.SubscribeToObjectRemoved(ISubscriber subscriber, IClass c)
        {
            if (c == null)
                throw new System.ArgumentNullException("c");

            EnsureActive();
            m_Extents[c.InternalIndex].ObjectRemovedPublisher.AddSubscription(subscriber);
        }
        void IExtentService.SubscribeToObjectRemoved(ISubscriber subscriber, Type t)
        {
            EnsureActive();
            IClass c = TypeSystem.GetClassifierByType(t) as IClass;
            (this as IExtentService).SubscribeToObjectRemoved(subscriber, c);
        }
        void IExtentService.SubscribeToObjectRemoved(ISubscriber subscriber, string className)
        {
            EnsureActive();
            IClass c = TypeSystem.GetClassifierByName(className) as IClass;
            (this as IExtentService).SubscribeToObjectRemoved(subscriber, c);
        }

        /// <summary>
        /// Unloads the class and each superclass, because their lists also contain this class's
        /// instances; subclass extents are left alone. Invalidating the cache extent makes the next
        /// all-instances request fetch from storage again.
        /// </summary>
        void IExtentService.Unload(IClass c)
        {
            EnsureActive();
            while (c != null)
            {
                Cache.InvalidateExtent(c);
                m_Extents[c.InternalIndex].Unload();
                c = c.SuperClass;
            }
        }
        /// <summary>
        /// Only locators that may change an extent are passed on. Nonexistent ones and ones still
        /// being created are skipped, as are existing ones already current from storage and
        /// transient ones.
        /// </summary>
        private void LocatorAdded(object sender, LocatorEventArgs args)
        {
            if (args == null)
                throw new System.ArgumentNullException("args");
            Locator locator = args.Locator;
            if (locator == null)
                throw new System.ArgumentException(Interfaces.InterfacesStringRes.sNoLocator, "args");
            // A locator still being created is left out: its existence change follows and adds it.
            bool skip = Cache.GetExistenceState(locator) == ExistenceState.Nonexistent ||
                        Cache.GetExistenceState(locator) == ExistenceState.Created ||
                        (Cache.GetExistenceState(locator) == ExistenceState.Exists &&
                         Cache.GetPersistenceState(locator) == PersistenceState.Current) ||
                        Cache.GetPersistenceState(locator) == PersistenceState.Transient;
            if (skip)
                return;
            LocatorAffected(locator);
        }

        /// <summary>
        /// Unlike LocatorAdded, this handler passes on every existence change without filtering.
        /// </summary>
        private void ExistenceChanged(object sender, LocatorEventArgs args)
        {
            if (args == null)
                throw new System.ArgumentNullException("args");
            Locator locator = args.Locator;
            if (locator == null)
                throw new System.ArgumentException(Interfaces.InterfacesStringRes.sNoLocator, "args");
            LocatorAffected(locator);
        }

        /// <summary>
        /// Only objects of the current version count; changes to other versions leave the extents
        /// alone. Example: an object of class C, whose superclass is B with superclass A, updates
        /// three extents, innermost first.
        /// </summary>
        private void LocatorAffected(Locator locator)
        {
            bool exists = Cache.GetExistenceState(locator) == ExistenceState.Exists;
            IObjectInstance obj = ObjectRepresentationProvider.IObjectForLocator(locator);

            if (VersionService.ElementVersion(obj) != VersionService.CurrentVersion)
                return;

            for (IClass c = obj.UmlClass; c != null; c = c.SuperClass)
                m_Extents[c.InternalIndex].ObjectAffected(obj, exists);
        }

        #region IElementImplContext Members

        IObjectFactoryService IElementImplContext.ObjectFactoryService
        {
            get { return m_ObjectFactory; }
        }

        IVariableFactoryService IElementImplContext.VariableFactoryService
        {
            get { return m_VariableFactory; }
        }

        /// <summary>
        /// The subscriber is read from the auto-subscription service on each access, not stored
        /// here.
        /// </summary>
        public ISubscriber CurrentAutoSubscriber
        {
            get { return m_AutoSubscriptionService.ActiveSubscriber; }
        }

        public IAsyncSupportService AsyncSupportService
        {
            get { return m_AsyncSupportService; }
            set { m_AsyncSupportService = value; }
        }

        IEcoTypeSystem IElementImplContext.TypeSystem { get { return TypeSystem; } }

        #endregion
	}
}
