/*
 * Creates objects for one EcoSpace: from a model class, a .NET type or a class name, link objects
 * from two ends, and content for .NET objects that were built first. DoActivate checks the
 * required services, subscribes to the cache's value and existence events and to a new derived
 * member manager, and builds one ClassFrontsidePolicy per model class. The CreateNewObject and
 * link overloads find a model class and hand the work to its policy, while CreateContent goes to
 * the cache directly. Change notifications from the cache and from derived members are sent on to
 * the affected DefaultFrontsideLocator. DoDeactivate removes these subscriptions and empties the
 * class table.
 */
#region using


using System;
using System.Reflection;

using Eco.ObjectImplementation;
using Eco.Cache;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Services;

using System.Collections;
using System.Collections.Generic;
using System.Globalization;

#endregion using





namespace Eco.Framework.Impl.Frontside
{


    public class DefaultFrontsidePolicy : EcoSpacePart, IInternalObjectContentFactory, IObjectRepresentationProvider, IObjectFactoryService
    {
        #region Constructor and Fields ---------------------------------------------------------------------------


        /// <summary>
        /// Defaults: string length is not enforced and fetching uses
        /// FetchStrategy.DataBufferDefault; both can be changed through their properties.
        /// </summary>
        public DefaultFrontsidePolicy()
        {
            this.EnforceStringLength = false;
            this.FetchStrategy = FetchStrategy.DataBufferDefault;
        }



        public const int C_ExistenceQualifier = -1;

        public const int C_PropertyValueChangeQualifier = -2;





        /// <summary>
        /// Backing fields for the two events; a null field means no handler, so the Do methods call
        /// the constructor themselves.
        /// </summary>
        private RecreateFrontEndObjectDelegate recreateFrontEndObject;

        private CreateFrontEndObjectDelegate createFrontEndObject;






        /// <summary>
        /// One policy per model class, indexed by IClass.InternalIndex but filled from
        /// TypeSystem.AllClasses by position, so lookups rely on InternalIndex equal to a class's
        /// place in that list. It is null before activation and empty after deactivation, so
        /// GetClassPolicy throws at those times.
        /// </summary>
        private ClassFrontsidePolicy[] fClasses;


        private ICache cache;


        private IDerivedMemberManager derivedMemberManager;

        private IUndoService undoService;

        private IEcoServiceProvider serviceProvider;

        private IEcoTypeSystem typeSystem;

        private IVariableFactoryService variableFactory;






        private IAutoSubscriptionService mAutoSubscriptionService;
        private IPersistenceHandler persistenceHandler;
        private bool enforceStringLength;
        private FetchStrategy fetchStrategy;
        private IAsyncSupportService asyncSupport;


        #endregion Constructor and Fields





        private IOclService m_OclService = null;
        /// <summary>
        /// Fetched from ServiceProvider on first read and kept; a null result is not kept, so the
        /// lookup runs again on the next read.
        /// </summary>
        public IOclService OclService
        {
            get
            {
                if (this.m_OclService == null)
                  this.m_OclService = this.ServiceProvider.GetEcoService<IOclService>();

                return this.m_OclService;
            }
        }

        private IActionLanguageService m_ActionLanguageService = null;
        /// <summary>
        /// Same lazy lookup as OclService, but through the non-generic GetEcoService and a cast.
        /// </summary>
        public IActionLanguageService ActionLanguageService
        {
            get
            {
                if (this.m_ActionLanguageService == null)
                  this.m_ActionLanguageService = (IActionLanguageService)this.ServiceProvider.GetEcoService(typeof(IActionLanguageService));

                return this.m_ActionLanguageService;
            }
        }

        public ICache Cache
        {
            get { return cache; }
            set { cache = value; }
        }

        public IDerivedMemberManager DerivedMemberManager
        {
            get { return derivedMemberManager; }
            private set { derivedMemberManager = value; }
        }

        public IUndoService UndoService
        {
            get { return undoService; }
            set { undoService = value; }
        }

        public IEcoServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
            set { serviceProvider = value; }
        }

        public IEcoTypeSystem TypeSystem
        {
            get { return typeSystem; }
            set { typeSystem = value; }
        }

        public IVariableFactoryService VariableFactory
        {
            get { return variableFactory; }
            set { variableFactory = value; }
        }
        public IAutoSubscriptionService AutoSubscriptionService
        {
            get { return mAutoSubscriptionService; }
            set { mAutoSubscriptionService = value; }
        }
        public IPersistenceHandler PersistenceHandler
        {
            get { return persistenceHandler; }
            set { persistenceHandler = value; }
        }
        public bool EnforceStringLength
        {
            get { return enforceStringLength; }
            set { enforceStringLength = value; }
        }
        public FetchStrategy FetchStrategy
        {
            get { return fetchStrategy; }
            set { fetchStrategy = value; }
        }

        public IObjectRepresentationProvider ObjectRepresentationProvider
        {
            get { return this; }
        }
        public IObjectFactoryService ObjectFactoryService
        {
            get { return this; }
        }

        public object LocatorOwner
        {
            get { return this; }
        }




        /// <summary>
        /// Adding a handler takes no lock: each pass reads the current delegate, builds the
        /// combined one, and stores it only if the field still holds what was read. If another
        /// thread changed it in between, CompareExchange returns the newer value and the loop tries
        /// again with it, so two threads subscribing at once do not lose each other's handlers.
        /// </summary>
        public event RecreateFrontEndObjectDelegate RecreateFrontEndObject
        {
            add
            {
                RecreateFrontEndObjectDelegate p;
                RecreateFrontEndObjectDelegate q = recreateFrontEndObject;
                do
                {
                    p = q;
                    RecreateFrontEndObjectDelegate combined = (RecreateFrontEndObjectDelegate)Delegate.Combine(p, value);
                    q = System.Threading.Interlocked.CompareExchange(ref recreateFrontEndObject, combined, p);
                } while (p != q);
            }
            // Removal uses the same retry loop with Delegate.Remove; removing a handler that was
            // never added leaves the list as it was.
            remove
            {
                RecreateFrontEndObjectDelegate p;
                RecreateFrontEndObjectDelegate q = recreateFrontEndObject;
                do
                {
                    p = q;
                    RecreateFrontEndObjectDelegate removed = (RecreateFrontEndObjectDelegate)Delegate.Remove(p, value);
                    q = System.Threading.Interlocked.CompareExchange(ref recreateFrontEndObject, removed, p);
                } while (p != q);
            }
        }



        public event CreateFrontEndObjectDelegate CreateFrontEndObject
        {
            add
            {
                CreateFrontEndObjectDelegate p;
                CreateFrontEndObjectDelegate q = createFrontEndObject;
                do
                {
                    p = q;
                    CreateFrontEndObjectDelegate combined = (CreateFrontEndObjectDelegate)Delegate.Combine(p, value);
                    q = System.Threading.Interlocked.CompareExchange(ref createFrontEndObject, combined, p);
                } while (p != q);
            }
            remove
            {
                CreateFrontEndObjectDelegate p;
                CreateFrontEndObjectDelegate q = createFrontEndObject;
                do
                {
                    p = q;
                    CreateFrontEndObjectDelegate removed = (CreateFrontEndObjectDelegate)Delegate.Remove(p, value);
                    q = System.Threading.Interlocked.CompareExchange(ref createFrontEndObject, removed, p);
                } while (p != q);
            }
        }



        /// <summary>
        /// A subscribed handler does the whole construction, and with several handlers the
        /// multicast call returns the last handler's result. Without a handler, constructorInfo
        /// must take exactly one parameter that accepts the content.
        /// </summary>
        internal object DoRecreateFrontEndObject(IClass umlClass, ConstructorInfo constructorInfo, IContent content)
        {
            if (recreateFrontEndObject != null)
                return recreateFrontEndObject(umlClass, constructorInfo, content);
            else
                return constructorInfo.Invoke(new object[] { content });
        }

        /// <summary>
        /// Same as DoRecreateFrontEndObject, but the fallback constructor gets the service provider
        /// instead of content.
        /// </summary>
        internal object DoCreateFrontEndObject(IClass umlClass, ConstructorInfo constructorInfo, IEcoServiceProvider sp)
        {
            if (createFrontEndObject != null)
                return createFrontEndObject(umlClass, constructorInfo, sp);
            else
                return constructorInfo.Invoke(new object[] { sp });
        }











        // Cache support
        private void CacheExistenceChanged(object sender, LocatorEventArgs args)
        {
            ((DefaultFrontsideLocator)args.Locator).ExistenceChanged();
        }

        /// <summary>
        /// Subscribed to Cache.ValueChanged in DoActivate; the cast requires every locator the
        /// cache reports to be a DefaultFrontsideLocator.
        /// </summary>
        private void CacheValueChanged(Locator locator, IStructuralFeature feature)
        {
            ((DefaultFrontsideLocator)locator).MemberChanged(feature);
        }



        #region IObjectContentFactory Members


        /// <summary>
        /// The type walk lets an unmodelled subclass use its nearest modelled ancestor: if Derived
        /// is not in the model but its base Base is, umlClass becomes Base's class. The error
        /// message names the object's own type, not the last base tried.
        /// </summary>
        public IContent CreateContent(ILoopBack dotNetObject)
        {
            EnsureActive();
            var classType = dotNetObject.GetType();
            IClass umlClass = (IClass)this.TypeSystem.GetClassifierByType(classType);

            while (umlClass == null && classType.BaseType != null)
            {
                classType = classType.BaseType;
                umlClass = (IClass)this.TypeSystem.GetClassifierByType(classType);
            }

            if (umlClass == null)
                throw new InvalidOperationException(
                    String.Format(
                        CultureInfo.CurrentCulture,
                        "Class {0} is not a part of the runtime model. Check your packages",
                        dotNetObject.GetType().ToString()));

            // The new object is marked existent and new (none for a class that is not persistent),
            // as ClassFrontsidePolicy.CreateNewObject marks it, so it counts as live but not yet stored.
            var obj = (DefaultFrontsideLocator)this.Cache.CreateNewObject(umlClass, dotNetObject);
            this.Cache.SetExistenceState(obj, ExistenceState.Existent);
            this.Cache.SetPersistenceState(obj, umlClass.Persistent ? PersistenceState.New : PersistenceState.None);
            return obj;
        }

        /// <summary>
        /// Reverses CreateContent by deleting the locator it returned.
        /// </summary>
        public void CreateContentFailed(IContent obj, object dotNetObject)
        {
            ((DefaultFrontsideLocator)obj).Delete();
        }


        #endregion IObjectContentFactory Members


        #region IObjectFactory Members


        public IObjectInstance CreateNewObject(IClass c)
        {
            EnsureActive();

            if (c == null)
                throw new ArgumentNullException("c");

            var policy = this.GetClassPolicy(c);

            if (policy == null)
                throw new InvalidOperationException(
                    String.Format(
                        CultureInfo.CurrentCulture,
                        "Class {0} is not a part of the runtime model. Check your packages",
                        c.Name));

            return policy.CreateNewObject();
        }








        /// <summary>
        /// A type outside the model, or one whose classifier is not a class, becomes null through
        /// the as cast and ends in ArgumentNullException for parameter c from the IClass overload.
        /// </summary>
        public IObjectInstance CreateNewObject(Type t)
        {
            if (t == null)
            {
                throw new ArgumentNullException("t");
            }

            var c = TypeSystem.GetClassifierByType(t);

            return this.CreateNewObject(c as IClass);
        }

        public IObjectInstance CreateNewObject(string className)
        {
            // An unknown name gives null and the ArgumentException below; a name that belongs to a
            // classifier that is not a class makes the hard cast throw InvalidCastException.
            IClass class_ = (IClass)TypeSystem.GetClassifierByName(className);
            if (class_ == null)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Class {0} is not a part of the runtime model. Check your packages",
                        className));
            }
            return this.CreateNewObject(class_);
        }

        public IObjectInstance CreateNewLinkObject(IEcoObject end1, IEcoObject end2)
        {
            throw new Exception("not implemented yet, use an overload with 3 parameters");
        }



        public IObjectInstance CreateNewLinkObject(
            IEcoObject end1,
    IEcoObject end2,
    IAssociation assoc)
        {
            IAssociationEnd a = null;
            IAssociationEnd b = null;
            // Collects the association class's InnerLink ends: the first one found becomes a and
            // each later one overwrites b, so with exactly two ends, a and b are those two in
            // feature order.
            foreach (var feat in assoc.AssociationClass.AllStructuralFeatures)
            {
                var assocEnd = feat as IAssociationEnd;
                if (assocEnd != null && assocEnd.AssociationEndKind == AssociationEndKind.InnerLink)
                {
                    if (a == null)
                        a = assocEnd;
                    else
                        b = assocEnd;
                }
            }

            // Matches the ends to the arguments. Example: a types Person, b types Company, end1 is
            // a Company and end2 a Person; the first test fails and swaps them, so a types Company
            // and b Person, then end2 conforms to b and no second swap happens.
            if (!end1.AsIObject().UmlClass.ConformsTo(a.Type_))
            {
                var temp = a;
                a = b;
                b = temp;
            }
            if (!end2.AsIObject().UmlClass.ConformsTo(b.Type_))
            {
                var temp = a;
                a = b;
                b = temp;
            }

            if (!end1.AsIObject().UmlClass.ConformsTo(a.Type_) || !end2.AsIObject().UmlClass.ConformsTo(b.Type_))
                throw new Exception("objects don't conform to association ends");

            // Each object is passed as a locator together with its matching association end, and
            // the locator of the new link is returned as its object instance.
            var locator = this.GetClassPolicy(assoc.AssociationClass).CreateNewLinkObject(LocatorForIObject(end1.AsIObject().ObjectInstance), a, LocatorForIObject(end2.AsIObject().ObjectInstance), b);
            return IObjectForLocator(locator);
        }

        /// <summary>
        /// Maps a .NET association-class type to its model association and returns the new link as
        /// its .NET object, not as IObjectInstance.
        /// </summary>
        public object CreateNewLinkObject(
            IEcoObject end1,
            IEcoObject end2,
            Type assocClass)
        {
            var class_ = TypeSystem.GetClassByType(assocClass);
            if (class_ == null)
            {
                throw new Exception("class is not a class in the model");
            }
            if (!class_.IsAssociationClass)
            {
                throw new Exception("class is not a link-class");
            }
            return ((IElement)CreateNewLinkObject(end1.AsIObject(), end2.AsIObject(), class_.Association)).AsObject;
        }

        public void DeleteObjects(IEnumerable<IEcoObject> list)
        {
            // Create temporary list in case we're enumerating with an iterator that removes items
            // (if it's a list-iterator things will fail otherwise)
            List<IEcoObject> deletionList = new List<IEcoObject>();
            foreach (var obj in list)
                deletionList.Add(obj);

            // An object that is already Deleted when reached is skipped, so an object listed twice
            // is deleted once.
            foreach (var obj in deletionList)
            {
                if (!obj.AsIObject().Deleted)
                    obj.AsIObject().Delete();
            }
        }

        #endregion IObjectFactory Members

        #region IPropertyObserver Members


        /// <summary>
        /// Derived member changes reach the owning locator through the same MemberChanged call as
        /// cache changes.
        /// </summary>
        private void DerivedMemberValueChanged(IProperty prop, EventArgs args)
        {
            if (prop == null)
            {
                throw new ArgumentNullException("prop");
            }
            ((DefaultFrontsideLocator)prop.Owner).MemberChanged(prop.StructuralFeature);
        }

        #endregion IPropertyObserver Members



        public ClassFrontsidePolicy GetClassPolicy(
    IClass class_)
        {
            if (class_ == null)
            {
                throw new ArgumentNullException("class_");
            }
            return fClasses[class_.InternalIndex];
        }

        /// <summary>
        /// Locators are their own object instances, so both conversions are casts: this one throws
        /// for a locator that is not an IObjectInstance, while LocatorForIObject returns null for
        /// an instance that is not a Locator.
        /// </summary>
        public IObjectInstance IObjectForLocator(Locator locator)
        {
            return (IObjectInstance)locator;
        }

        public Locator LocatorForIObject(IObjectInstance obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return (obj as Locator);
        }

        /// <summary>
        /// The list is built with events disabled and with RemoveDeletedObjects turned off, so
        /// every locator is kept in input order, deleted ones included. A null umlClass gives an
        /// untyped list.
        /// </summary>
        public IObjectList LocatorCollectionToIObjectList(
            IEnumerable<Locator> locators,
            IClass umlClass)
        {
            IObjectList list;
            var variableFactory = ServiceProvider.GetEcoService<IVariableFactoryService>();
            if (umlClass != null)
            {
                list = variableFactory.CreateTypedObjectList(umlClass, /* hasEventsDisabled = */ true);
            }
            else
            {
                list = variableFactory.CreateUntypedObjectList(/* hasEventsDisabled = */ true);
            }
            list.RemoveDeletedObjects = false;
            foreach (Locator locator in locators)
            {
                list.Add((IEcoObject)this.IObjectForLocator(locator));
            }
            return list;
        }

        /// <summary>
        /// Null entries and null instances are dropped and the rest keep their order, so three
        /// inputs with one null instance give two locators.
        /// </summary>
        public IList<Locator> IObjectListToLocatorList<T>(IEnumerable<T> objectList)
            where T : IEcoObject
        {
            List<Locator> locators = new List<Locator>();

            foreach (var ielement in objectList)
            {
                var ecoObject = (IEcoObject)ielement;
                IObjectInstance obj = ecoObject.AsIObject();
                if (obj != null && !obj.IsNullInstance)
                    locators.Add(LocatorForIObject(ecoObject.AsIObject()));
            }

            return locators;
        }

        #region IEcoSpacePart Members

        /// <summary>
        /// The required services are checked before any handler is attached. The class table is
        /// filled last, with one ClassFrontsidePolicy per entry of TypeSystem.AllClasses and this
        /// policy as the owner of each.
        /// </summary>
        protected override void DoActivate()
        {
            EnsurePropertySet(Cache, "Cache");
            EnsurePropertySet(UndoService, "UndoService");
            EnsurePropertySet(TypeSystem, "TypeSystem");
            EnsurePropertySet(ServiceProvider, "ServiceProvider");
            EnsurePropertySet(PersistenceHandler, "PersistenceHandler");
            EnsurePropertySet(AutoSubscriptionService, "AutoSubscriptionService");
            Cache.ValueChanged += new Eco.Cache.ValueChangedDelegate(CacheValueChanged);
            Cache.ExistenceChanged += new LocatorEventHandler(CacheExistenceChanged);

            DerivedMemberManager = new DerivedMemberManager(AutoSubscriptionService);
            DerivedMemberManager.ValueChanged += new ValueChangedDelegate(DerivedMemberValueChanged);

            fClasses = new ClassFrontsidePolicy[TypeSystem.AllClasses.Count];
            for (int i = 0; i < TypeSystem.AllClasses.Count; i++)
            {

                fClasses[i] = new ClassFrontsidePolicy(TypeSystem.AllClasses[i], this);
            }
        }

        /// <summary>
        /// Removing with new delegate instances works because delegate equality compares target and
        /// method. The derived member handler is detached before the manager is set to null; the
        /// other order would dereference null.
        /// </summary>
        protected override void DoDeactivate()
        {
            Cache.ValueChanged -= new Eco.Cache.ValueChangedDelegate(CacheValueChanged);
            Cache.ExistenceChanged -= new LocatorEventHandler(CacheExistenceChanged);
            fClasses = new ClassFrontsidePolicy[0];

            DerivedMemberManager.ValueChanged -= new ValueChangedDelegate(DerivedMemberValueChanged);
            DerivedMemberManager = null;
        }

        public IAsyncSupportService AsyncSupportService
        {
            get { return asyncSupport; }
            set { asyncSupport = value; }
        }


        #endregion IEcoSpacePart Members
    }
}
