/*
 * Builds one model's object space from a fixed set of service components, links them together and
 * publishes them through a service provider and typed properties. Both constructors create the
 * components that need the type system and then call Initialize, which cross-wires them, registers
 * each under its service interfaces and adds them to the mandatory part list. Setting Active to
 * true checks that the type system is runnable, then Setup obtains a persistence mapper and, if
 * enabled, optimistic-locking components, before the part lists and provider are activated;
 * setting it false deactivates them and hands the mapper back. Serialize and Deserialize frame
 * component state with a header, a format version and the model checksum, and Deserialize leaves
 * the space active.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;

using Eco.Cache;
using Eco.DesignTimeAttributes;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Services.Impl;
using Eco.UmlRt;
using Eco.Framework;
using Eco.Framework.DefaultImpl;
using Eco.Framework.Impl;
using Eco.Framework.Impl.Frontside;
using Eco.FrameworkImpl.LockRegions;
using Eco.FrameworkImpl.OptimisticLocking;
using Eco.Globalization;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;

using Eco.Persistence;
using Eco.Subscription;
namespace Eco.Handles
{
	/// <summary>
	/// Represents an ecospace of a model.
	/// </summary>
	[ToolboxItem(false)]
	[Guid("1CF6799C-6E7F-464B-8F46-60F2F76C1DE8")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[ComponentHelpAttribute("Eco.Handles.Design.EcoSpaceInspector", "Eco.Handles.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
	[Designer("Eco.Handles.Design.EcoSpaceDesigner, Eco.Handles.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(System.ComponentModel.Design.IRootDesigner))]
	public class DefaultEcoSpace : EcoSpace
	{
		#region Setup
		/// <summary>
		/// Components that must run for the space to work; Initialize fills this list, and the
		/// Active setter activates and deactivates it before OptionalParts.
		/// </summary>
		private readonly EcoSpacePartList m_MandatoryParts = new EcoSpacePartList();
		/// <summary>
		/// Left empty here; subclasses can add parts, which are activated after and deactivated
		/// after the mandatory ones.
		/// </summary>
		private readonly EcoSpacePartList m_OptionalParts = new EcoSpacePartList();
		/// <summary>
		/// These protected accessors let subclasses reach the wired components directly instead of
		/// going through the service provider.
		/// </summary>
		protected EcoSpacePartList MandatoryParts
		{
			get { return m_MandatoryParts; }
		}
		protected EcoSpacePartList OptionalParts
		{
			get { return m_OptionalParts; }
		}
		protected CacheImpl DefaultCacheImpl
		{
			get { return m_CacheImpl; }
		}
		protected UndoImpl DefaultUndoImpl
		{
			get { return m_UndoImpl; }
		}
		protected PersistenceHandlerImpl DefaultPersistenceHandlerImpl
		{
			get { return m_PersistenceHandlerImpl; }
		}
		protected FetchedBlockHandler DefaultFetchHandlerImpl
		{
			get { return m_FetchHandlerImpl; }
		}
		/// <summary>
		/// Null until Setup runs with Persistent and OptimisticLocking both true, and set back to
		/// null when the space is deactivated.
		/// </summary>
		protected OptimisticLockHandler DefaultOptimisticLockHandlerImpl
		{
			get { return m_OptimisticLockHandlerImpl; }
		}
		/// <summary>
		/// Same lifetime as DefaultOptimisticLockHandlerImpl: created in Setup, cleared on
		/// deactivation.
		/// </summary>
		protected TBoldRegionFactory DefaultRegionFactoryImpl
		{
			get { return m_RegionFactoryImpl; }
		}
		protected DefaultFrontsidePolicy FrontsidePolicy
		{
			get { return m_frontsidePolicy; }
		}
		protected LocatorFactory LocatorFactory
		{
			get { return m_locatorFactory; }
		}
		protected EcoServiceProvider EcoServiceProvider
		{
			get { return m_ecoServiceProvider; }
		}
		/// <summary>
		/// Null only in the window before Initialize creates it during construction.
		/// </summary>
		protected ChangeHandlerImpl ChangeHandler
		{
			get { return m_ChangeHandler; }
		}
		protected OclServicesImpl OclServicesImpl
		{
			get { return m_oclServicesImpl; }
		}
		protected ExtentServiceImpl DefaultExtentService
		{
			get { return m_ExtentService; }
		}
		protected PersistenceServiceImpl DefaultPersistenceService
		{
			get { return m_PersistenceService; }
		}
		protected ExternalIdServiceBase DefaultExternalIdService
		{
			get { return m_ExternalIdService; }
		}
		protected StateServiceImpl DefaultStateService
		{
			get { return m_StateService; }
		}
		protected VersionServiceImpl DefaultVersionService
		{
			get { return m_VersionService; }
		}
		protected DirtyListServiceImpl DefaultDirtyListService
		{
			get { return m_DirtyListService; }
		}
		protected VariableFactoryServiceImpl DefaultVariableFactoryService
		{
			get { return m_VariableFactoryService; }
		}
		protected CacheContentServiceImpl DefaultCacheContentService
		{
			get { return m_CacheContentService; }
		}
		protected AutoSubscriptionServiceImpl DefaultAutoSubscriptionServiceImpl
		{
			get { return m_AutoSubscriptionService; }
		}
		protected AsyncSupportServiceImpl DefaultAsyncSupportServiceImpl
		{
			get { return m_AsyncSupportService; }
		}

		private readonly DefaultFrontsidePolicy m_frontsidePolicy = new DefaultFrontsidePolicy();
		private readonly LocatorFactory m_locatorFactory = new LocatorFactory();
		private readonly EcoServiceProvider m_ecoServiceProvider = new EcoServiceProvider();
		/// <summary>
		/// The mapper obtained from PersistenceMapper in Setup; non-null only while a persistent
		/// space is set up, and handed back through ReturnPersistenceMapper on deactivation.
		/// </summary>
		private IPersistenceMapper m_IPersistenceMapper;
		/// <summary>
		/// The readonly components without initializers are created in the constructors, because
		/// each needs the type system passed to or resolved by the constructor.
		/// </summary>
		private readonly CacheImpl m_CacheImpl;
		private readonly UndoImpl m_UndoImpl;
		private readonly PersistenceHandlerImpl m_PersistenceHandlerImpl;
		private readonly FetchedBlockHandler m_FetchHandlerImpl;
		/// <summary>
		/// Not readonly, because Setup creates this and the region factory on each activation and
		/// deactivation sets both back to null.
		/// </summary>
		private OptimisticLockHandler m_OptimisticLockHandlerImpl;
		private TBoldRegionFactory m_RegionFactoryImpl;
		/// <summary>
		/// Not readonly, because Initialize (an ordinary method, not a constructor) creates this
		/// and the OCL services.
		/// </summary>
		private ChangeHandlerImpl m_ChangeHandler;
		private OclServicesImpl m_oclServicesImpl;
		private readonly ExtentServiceImpl m_ExtentService;
		private readonly PersistenceServiceImpl m_PersistenceService;
		private readonly ExternalIdServiceBase m_ExternalIdService;
		private readonly StateServiceImpl m_StateService = new StateServiceImpl();
		private readonly VersionServiceImpl m_VersionService = new VersionServiceImpl();
		private readonly DirtyListServiceImpl m_DirtyListService = new DirtyListServiceImpl();
		private readonly VariableFactoryServiceImpl m_VariableFactoryService;
		private readonly CacheContentServiceImpl m_CacheContentService;
		private readonly AutoSubscriptionServiceImpl m_AutoSubscriptionService = new AutoSubscriptionServiceImpl();
		private readonly AsyncSupportServiceImpl m_AsyncSupportService = new AsyncSupportServiceImpl();

		/// <summary>
		/// One cached type system service shared by every instance; GetTypeSystemService fills it
		/// on first use.
		/// </summary>
		private static ITypeSystemService typeSystemProvider;

		/// <summary>
		/// Get a <c>TypeSystemService</c> for this type of ecospace.
		/// The typesystem is only created once for each EcoSpace class, the first time it is
		/// requested.
		/// </summary>
		public static ITypeSystemService GetTypeSystemService()
		{
			// Double-checked locking: the outer test skips the lock once the service exists, and
			// the inner test stops a second thread that waited on the lock from building it again.
			if (typeSystemProvider == null)
			{
				// The lock object is the DefaultEcoSpace type, so the static field is shared even
				// when subclasses call this.
				lock (typeof(DefaultEcoSpace))
				{
					if (typeSystemProvider == null)
						typeSystemProvider =  MakeTypeService(typeof (DefaultEcoSpace));
				}
			}
			// The service built here is always for typeof(DefaultEcoSpace); subclasses that need a
			// different model override GetTypeSystemProvider.
			return typeSystemProvider;
		}

		/// <summary>
		/// Get a <c>TypeSystemService</c> for this ecospace.
		/// The typesystem is only created once for each EcoSpace class, the first time it is
		/// requested.
		/// </summary>
		protected virtual ITypeSystemService GetTypeSystemProvider()
		{
			// Both constructors and Setup go through this virtual method, so an override changes
			// the type system used for the components, the registered ITypeSystemService and the
			// persistence mapper.
			return DefaultEcoSpace.GetTypeSystemService();
		}

		/// <summary>
		/// Make a new <see cref="ITypeSystemService"/> for an ecospace from this and other
		/// projects.
		/// </summary>
		/// <param name="ecoSpaceType">
		/// The concrete class of the ecospace and typesystem.
		/// </param>
		public static ITypeSystemService MakeTypeService(Type ecoSpaceType)
		{
			// Creates a type system service for the given ecospace class, registers two services
			// on it and returns its public ITypeSystemService.
			TypeSystemServiceImpl tss = new TypeSystemServiceImpl(ecoSpaceType);
			// The static services type-check expressions and make variables without an EcoSpace.
			tss.RegisterEcoService<IVariableFactoryService>(new VariableFactoryServiceImpl(tss.TypeSystem));
			// The OCL services object is built against the type system service itself as provider,
			// and only its OclService is kept as the type-checking service.
			tss.RegisterEcoService<IOclTypeService>(new OclServicesImpl(tss.TypeSystem, tss).OclService);
			return tss.TypeSystemService;
		}

		/// <summary>
		/// Conveniance method if <c>MakeTypeService</c> is to be chained.
		/// </summary>
		/// <param name="dummy">
		/// Not used, only for conveniance in calling <c>generatedAssembly.MakeTypeService(...)</c>.
		/// </param>
		protected static ITypeSystemService MakeTypeService(object dummy, Type ecoSpaceType)
		{
			// The first argument is ignored; the call is the same as
			// MakeTypeService(ecoSpaceType).
			return MakeTypeService(ecoSpaceType);
		}
		#endregion

		/// <summary>
		/// Untyped lookup kept for older callers; it delegates to the same provider as the generic
		/// overloads.
		/// </summary>
		[System.ObsoleteAttribute]
		public override object GetEcoService(System.Type serviceType)
		{
			return m_ecoServiceProvider.GetEcoService(serviceType);
		}

		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="M:EcoSpace.GetEcoService``1"]/*'/>
		public override T GetEcoService<T>()
		{
			// Lookups and registrations on the space all go to m_ecoServiceProvider, so anything
			// Initialize registers is visible here.
			return m_ecoServiceProvider.GetEcoService<T>();
		}

		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="M:EcoSpace.GetEcoService``1(System.Object)"]/*'/>
		public override T GetEcoService<T>(object key)
		{
			// Keyed lookup, matched against services registered with RegisterEcoService<T>(key,
			// service).
			return m_ecoServiceProvider.GetEcoService<T>(key);
		}

		#region Active

		/// <summary>
		/// Indicates if the space is persistent.
		/// </summary>
		/// <remarks>
		/// An EcoSpace is persistent if it is set up to use a persistence mapper.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Persistent
		{
			// Derived on each read from PersistenceMapper, so it changes only through that setter,
			// which refuses changes while active.
			get { return (PersistenceMapper != null); }
		}

		/// <summary>
		/// The getter returns m_Active; the setter performs the full activation or deactivation and
		/// then notifies Active subscribers.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool Active
		{
			get
			{
				return m_Active;
			}
			set
			{
				// Setting the current value does nothing, so subscribers get no event and no part
				// is activated twice.
				if (value == Active)
					return;
				if (value == true)
				{
					// The check runs before any state changes, so a non-runnable model leaves the
					// space inactive with nothing set up.
					if (!TypeSystem.IsRunnable)
					{
						throw new InvalidOperationException(TypeSystem.NonRunnableReason);
					}
					// Refreshes the cache's persistence flag from the current mapper before Setup
					// wires the handlers.
					m_CacheImpl.Persistent = Persistent;
					// Setup must run before the parts are activated, so the persistence and change
					// handlers already hold the mapper when they start.
					Setup();
					if (Persistent)
					{
						// The locking components exist only if Setup saw Persistent and
						// OptimisticLocking both true, which is why the same two tests guard their
						// activation.
						if (OptimisticLocking)
						{
							m_OptimisticLockHandlerImpl.Activate();
							m_RegionFactoryImpl.Activate();
						}
					}
					// Mandatory parts are activated first, then optional ones, then the parts
					// known to the service provider.
					m_MandatoryParts.Activate();
					m_OptionalParts.Activate();
					EcoServiceProvider.ActivateEcoSpaceParts();
				}
				else
				{
					// Deactivation is refused while dirty objects exist unless
					// AllowDeactivateDirty is set; if no dirty-list service is registered the
					// check is skipped.
					IDirtyListService dirtyListService = GetEcoService<IDirtyListService>();
					if ((!AllowDeactivateDirty) && (dirtyListService != null) && dirtyListService.HasDirtyObjects())
						throw new InvalidOperationException(HandlesStringRes.sDeactivatingWithDirtyObjects);
					m_MandatoryParts.Deactivate();
					m_OptionalParts.Deactivate();
					// Compiled OCL expressions cached during the active period are dropped, so the
					// next activation starts with an empty expression cache.
					m_oclServicesImpl.ClearCachedExpressions();
					EcoServiceProvider.DeactivateEcoSpaceParts();
					// Only a persistent setup obtained a mapper, so a non-persistent space skips
					// the return and locking teardown.
					if (m_IPersistenceMapper != null)
					{
						// Both handlers are cleared before the mapper goes back, so neither keeps
						// a mapper it no longer owns.
						m_PersistenceHandlerImpl.PersistenceMapper = null;
						m_ChangeHandler.PersistenceMapper = null;
						PersistenceMapper.ReturnPersistenceMapper(m_IPersistenceMapper);
						m_IPersistenceMapper = null;
						if (OptimisticLocking)
						{
							m_OptimisticLockHandlerImpl.Deactivate();
							m_RegionFactoryImpl.Deactivate();
							// Nulling the locking components makes the next Setup build fresh ones
							// for the next activation.
							m_OptimisticLockHandlerImpl = null;
							m_RegionFactoryImpl = null;
						}
					}
				}
				// The flag and the event come last, so an exception thrown above leaves m_Active
				// unchanged and sends no notification.
				m_Active = value;
				m_ActiveChangedPublisher.Send(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Backing flag for Active; also set directly by Deserialize.
		/// </summary>
		bool m_Active;
		/// <summary>
		/// Links persistence into the already-wired components; Active calls it on activation and
		/// Deserialize calls it before reading state. For a non-persistent space it does nothing.
		/// </summary>
		private void Setup()
		{
			if (Persistent)
			{
				// Gets a mapper for the type system this space reports, and hands it to both the
				// change handler and the persistence handler.
				m_IPersistenceMapper = PersistenceMapper.GetPersistenceMapper(GetTypeSystemProvider());
				m_ChangeHandler.PersistenceMapper = m_IPersistenceMapper;
				m_PersistenceHandlerImpl.PersistenceMapper = m_IPersistenceMapper;
				if (OptimisticLocking)
				{
					// New locking components are built on every Setup; each gets the cache, the
					// frontside object representation provider and the persistence handler or
					// region factory it needs.
					m_OptimisticLockHandlerImpl = new OptimisticLockHandler(TypeSystem);
					m_RegionFactoryImpl = new TBoldRegionFactory(TypeSystem);
					m_OptimisticLockHandlerImpl.PersistenceHandler = m_PersistenceHandlerImpl;
					m_OptimisticLockHandlerImpl.Cache = m_CacheImpl;
					m_OptimisticLockHandlerImpl.RegionFactory = m_RegionFactoryImpl;
					m_OptimisticLockHandlerImpl.ObjectRepresentationProvider =
						m_frontsidePolicy.ObjectRepresentationProvider;
					m_RegionFactoryImpl.Cache = m_CacheImpl;
					m_RegionFactoryImpl.ObjectRepresentationProvider =
						m_frontsidePolicy.ObjectRepresentationProvider;
					// From here the persistence handler consults the lock handler.
					m_PersistenceHandlerImpl.OptimisticLockHandler = m_OptimisticLockHandlerImpl;
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// When false, setting Active to false throws while the dirty-list service reports dirty
		/// objects.
		/// </summary>
		[LocalizableCategory(typeof (HandlesStringRes), "sCategoryBehaviour")]
		[DefaultValue(false)]
		[LocalizableDescription(typeof (HandlesStringRes), "PropertyAllowDeactivateDirty")]
		public bool AllowDeactivateDirty { get; set; }

		/// <summary>
		/// Gets or sets the default fetch-strategy used for links in the <see cref="EcoSpace"/>.
		/// </summary>
		/// <remarks>
		/// This property is typically not directly assigned by application code. It is needed
		/// for supporting EcoSpace types with different default fetch-strategy in a single
		/// system.
		/// </remarks>
		[Browsable(false)]
		[Obsolete("Use DefaultLinkFetchStrategy instead")]
		public Eco.UmlRt.LinkFetchStrategy LinkFetchStrategy
		{
			set
			{
				// SelectWhenLink maps to Lazy and Complete to Complete; any other value leaves
				// DefaultLinkFetchStrategy unchanged. The property has no getter.
				if (value == UmlRt.LinkFetchStrategy.SelectWhenLink)
				{
					this.DefaultLinkFetchStrategy = Framework.FetchStrategy.Lazy;
				}
				else if (value == UmlRt.LinkFetchStrategy.Complete)
				{
					this.DefaultLinkFetchStrategy = Framework.FetchStrategy.Complete;
				}
			}
		}

		/// <summary>
		/// Gets or sets the default fetch-strategy used for links in this EcoSpace.
		/// </summary>
		/// <remarks>
		/// This property applies to all <see cref="EcoSpace.ObjectFactory"/>, 
		/// <see cref="EcoSpace.Extents"/> and <see cref="EcoSpace.ExternalIds"/>
		/// created from this EcoSpace.
		/// </remarks>
		[DefaultValue(FetchStrategy.Lazy)]
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryPersistence")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyDefaultLinkFetchStrategy")]
		public FetchStrategy DefaultLinkFetchStrategy
		{
			// Stored on the frontside policy, which is where the object factory, extents and
			// external ids created from this space read it.
			get { return FrontsidePolicy.FetchStrategy; }
			set { FrontsidePolicy.FetchStrategy = value; }
		}
		#endregion

		#region Initialization
		/// <summary>
		/// Called once from each constructor, after the type-system components exist. It creates
		/// the OCL services and change handler, wires every component to its collaborators,
		/// registers the services and fills MandatoryParts, so it must complete before any typed
		/// property or service lookup is used.
		/// </summary>
		public virtual void Initialize(IEcoTypeSystem typeSystem)
		{
			m_oclServicesImpl = new OclServicesImpl(typeSystem, m_ecoServiceProvider);

			// Uses the runtime type, so custom OCL operations declared on a subclass are installed
			// into both the OCL and action-language services.
			EcoOclOperationAttribute.InstallCustomOperations(this.GetType(),
				m_oclServicesImpl.OclService, m_oclServicesImpl.ActionLanguageService,
				typeSystem, true);

			m_ChangeHandler = new ChangeHandlerImpl(typeSystem);

			// The cache, undo, persistence handler and fetch handler are wired first; later steps
			// read values such as m_UndoImpl.UndoService and m_PersistenceHandlerImpl.FetchHandler
			// from them.
			m_CacheImpl.LocatorFactory = m_locatorFactory;
			m_UndoImpl.Cache = m_CacheImpl;
			m_UndoImpl.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;

			m_PersistenceHandlerImpl.Cache = m_CacheImpl;
			m_PersistenceHandlerImpl.ChangeHandler = m_ChangeHandler;
			m_PersistenceHandlerImpl.FetchHandler = DefaultFetchHandlerImpl;
			// Updates reported by the persistence handler are forwarded to the undo component's
			// handler.
			m_PersistenceHandlerImpl.ObjectsUpdated += m_UndoImpl.ObjectsUpdated;
			m_PersistenceHandlerImpl.AsyncSupportService = m_AsyncSupportService;

			m_locatorFactory.LocatorOwner = m_frontsidePolicy.LocatorOwner;
			m_FetchHandlerImpl.ChangeHandler = m_ChangeHandler;
			m_FetchHandlerImpl.Cache = m_CacheImpl;

			// Frontside
			m_frontsidePolicy.UndoService = m_UndoImpl.UndoService;
			// The frontside works against the undo component's undoable cache rather than
			// m_CacheImpl directly, so object changes made through the frontside go through that
			// cache.
			m_frontsidePolicy.Cache = m_UndoImpl.UndoableCache;
			m_frontsidePolicy.ServiceProvider = m_ecoServiceProvider;
			m_frontsidePolicy.PersistenceHandler = m_PersistenceHandlerImpl;
			m_frontsidePolicy.TypeSystem = typeSystem;
			m_frontsidePolicy.VariableFactory = m_VariableFactoryService;
			m_frontsidePolicy.AutoSubscriptionService = m_AutoSubscriptionService;
			m_frontsidePolicy.AsyncSupportService = m_AsyncSupportService;

			m_ChangeHandler.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
			m_ChangeHandler.Cache = m_CacheImpl;

			m_ExtentService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
			m_ExtentService.ObjectFactory = m_frontsidePolicy.ObjectFactoryService;
			// Passing the space itself as provider means later lookups go through its
			// GetEcoService overrides and therefore through m_ecoServiceProvider.
			m_ExtentService.ServiceProvider = this;
			m_ExtentService.Cache = m_CacheImpl;
			m_ExtentService.DirtyListService = m_DirtyListService;
			m_ExtentService.PersistenceHandler = m_PersistenceHandlerImpl;
			m_ExtentService.VersionService = m_VersionService;
			m_ExtentService.VariableFactory = m_VariableFactoryService;
			m_ExtentService.AutoSubscriptionService = m_AutoSubscriptionService;
			m_ExtentService.AsyncSupportService = m_AsyncSupportService;

			m_ExternalIdService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
			m_ExternalIdService.Cache = m_CacheImpl;
			m_ExternalIdService.PersistenceHandler = m_PersistenceHandlerImpl;
			m_ExternalIdService.AsyncSupportService = m_AsyncSupportService;

			m_StateService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
			m_StateService.Cache = m_CacheImpl;
			m_VersionService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
			m_VersionService.Cache = m_CacheImpl;
			m_VersionService.PersistenceHandler = m_PersistenceHandlerImpl;
			m_DirtyListService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
			m_DirtyListService.Cache = m_CacheImpl;
			m_DirtyListService.VariableFactoryService = m_VariableFactoryService;

			m_VariableFactoryService.ObjectFactoryService = m_frontsidePolicy.ObjectFactoryService;
			m_VariableFactoryService.AutoSubscriptionService = m_AutoSubscriptionService;
			m_VariableFactoryService.ServiceProvider = this;

			m_PersistenceService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
			m_PersistenceService.Cache = m_CacheImpl;
			m_PersistenceService.PersistenceHandler = m_PersistenceHandlerImpl;
			m_PersistenceService.StateService = m_StateService;
			m_PersistenceService.ChangeHandler = m_ChangeHandler;
			m_PersistenceService.VariableFactoryService = m_VariableFactoryService;
			m_PersistenceService.AutoSubscriptionService = m_AutoSubscriptionService;
			m_PersistenceService.ObjectFactoryService = m_frontsidePolicy.ObjectFactoryService;
			m_PersistenceService.ServiceProvider = this;
			m_PersistenceService.AsyncSupportService = m_AsyncSupportService;

			// Ocl-support
			m_oclServicesImpl.ExtentService = DefaultExtentService;
			m_oclServicesImpl.ExternalIdService = DefaultExternalIdService;
			m_oclServicesImpl.PersistenceService = DefaultPersistenceService;
			m_oclServicesImpl.VersionService = m_VersionService;
			m_oclServicesImpl.AutoSubscriptionService = m_AutoSubscriptionService;
			m_oclServicesImpl.UndoService = m_UndoImpl.UndoService;
			m_oclServicesImpl.VariableFactory = m_VariableFactoryService;
			m_oclServicesImpl.ObjectFactory = m_frontsidePolicy.ObjectFactoryService;
			m_oclServicesImpl.Cache = m_CacheImpl;
			m_oclServicesImpl.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;

			m_CacheContentService.Cache = m_CacheImpl;
			m_CacheContentService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
			// Reads the fetch handler back from the persistence handler, which holds
			// m_FetchHandlerImpl only because it was assigned earlier in this method.
			m_CacheContentService.FetchHandler = m_PersistenceHandlerImpl.FetchHandler;

			// Register services
			RegisterEcoService<IObjectFactoryService>(m_frontsidePolicy.ObjectFactoryService);
			// The frontside policy is registered under two interfaces, so both lookups return the
			// same object.
			RegisterEcoService<IInternalObjectContentFactory>(m_frontsidePolicy);
			RegisterEcoService<IObjectRepresentationProvider>(m_frontsidePolicy);
			RegisterEcoService<IExternalIdService>(DefaultExternalIdService);
			RegisterEcoService<IUndoService>(m_UndoImpl.UndoService);
			RegisterEcoService<IStateService>(DefaultStateService);
			RegisterEcoService<IPersistenceService>(DefaultPersistenceService);
			RegisterEcoService<IVersionService>(m_VersionService);
			RegisterEcoService<IDirtyListService>(m_DirtyListService);
			RegisterEcoService<IAutoSubscriptionService>(m_AutoSubscriptionService);
			RegisterEcoService<IAsyncSupportService>(m_AsyncSupportService);
			RegisterEcoService<IExtentService>(m_ExtentService);
			RegisterEcoService<IVariableFactoryService>(m_VariableFactoryService);
			// Registers whatever the virtual GetTypeSystemProvider returns, so a subclass override
			// supplies the service and its type system.
			RegisterEcoService<ITypeSystemService>(GetTypeSystemProvider());
			// Each OCL, action-language and OCL-PS object is registered under both its evaluation
			// interface and its type-checking interface.
			RegisterEcoService<IOclService>(m_oclServicesImpl.OclService);
			RegisterEcoService<IOclTypeService>(m_oclServicesImpl.OclService);
			RegisterEcoService<IActionLanguageService>(m_oclServicesImpl.ActionLanguageService);
			RegisterEcoService<IActionLanguageTypeService>(m_oclServicesImpl.ActionLanguageService);
			RegisterEcoService<IOclPsService>(m_oclServicesImpl.OclPsService);
			RegisterEcoService<IOclPsTypeService>(m_oclServicesImpl.OclPsService);
			RegisterEcoService<ICacheContentService>(m_CacheContentService);

			// Every component appended here is activated and deactivated with MandatoryParts
			// through the Active setter.
			MandatoryParts.Add(m_ChangeHandler);
			MandatoryParts.Add(m_VariableFactoryService);
			MandatoryParts.Add(m_frontsidePolicy);
			MandatoryParts.Add(m_ExtentService);
			MandatoryParts.Add(m_StateService);
			MandatoryParts.Add(m_VersionService);
			MandatoryParts.Add(m_DirtyListService);
			MandatoryParts.Add(m_AutoSubscriptionService);
			MandatoryParts.Add(m_ExternalIdService);
			MandatoryParts.Add(m_CacheImpl);
			MandatoryParts.Add(m_UndoImpl);
			MandatoryParts.Add(m_ChangeHandler);
			MandatoryParts.Add(m_PersistenceHandlerImpl);
			MandatoryParts.Add(m_PersistenceService);
			MandatoryParts.Add(m_FetchHandlerImpl);
		}

		/// <summary>
		/// Called from the constructors before a subclass's constructor body runs, so an override
		/// must not rely on fields that the subclass constructor sets.
		/// </summary>
		protected virtual ExternalIdServiceBase CreateExternalIdService(IEcoTypeSystem typeSystem)
		{
			return new ExternalIdServiceImpl(typeSystem);
		}


		private void CreateDefaultServices()
		{
		}
		#endregion

		/// <summary>
		/// Creates the components that take the type system, then calls Initialize to link them;
		/// the components must exist first because Initialize only assigns between them.
		/// </summary>
		protected DefaultEcoSpace(IEcoTypeSystem typeSystem)
		{
			m_CacheImpl = new CacheImpl(typeSystem);
			m_UndoImpl = new UndoImpl(typeSystem);
			m_PersistenceHandlerImpl = new PersistenceHandlerImpl(typeSystem);
			m_FetchHandlerImpl = new FetchedBlockHandler();
			m_ExtentService = new ExtentServiceImpl(typeSystem);
			m_ExternalIdService = CreateExternalIdService(typeSystem);
			m_VariableFactoryService = new VariableFactoryServiceImpl(typeSystem);
			m_PersistenceService = new PersistenceServiceImpl(typeSystem);
			m_CacheContentService = new CacheContentServiceImpl(typeSystem);
			Initialize(typeSystem);
		}
		public DefaultEcoSpace()
		{
			// Resolves the type system through the virtual GetTypeSystemProvider, so a subclass
			// override decides the model before any component is built.
			IEcoTypeSystem typeSystem = GetTypeSystemProvider().TypeSystem;
			m_CacheImpl = new CacheImpl(typeSystem);
			m_UndoImpl = new UndoImpl(typeSystem);
			m_PersistenceHandlerImpl = new PersistenceHandlerImpl(typeSystem);
			m_FetchHandlerImpl = new FetchedBlockHandler();
			m_ExtentService = new ExtentServiceImpl(typeSystem);
			m_ExternalIdService = CreateExternalIdService(typeSystem);
			m_VariableFactoryService = new VariableFactoryServiceImpl(typeSystem);
			m_PersistenceService = new PersistenceServiceImpl(typeSystem);
			m_CacheContentService = new CacheContentServiceImpl(typeSystem);
			Initialize(typeSystem);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override IEcoTypeSystem TypeSystem
		{
			// Resolved through GetTypeSystemProvider on each read; returns null only if that
			// provider is null.
			get
			{
				ITypeSystemService tsProvider = GetTypeSystemProvider();
				if (tsProvider != null)
				{
					return tsProvider.TypeSystem;
				}
				else
				{
					return null;
				}
			}
		}


		/// <summary>
		/// Source of persistence mappers; a null value makes the space non-persistent.
		/// </summary>
		private PersistenceMapper persistenceMapper;
		[DefaultValue(null)]
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryPersistence")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyPersistenceMapper")]
		public PersistenceMapper PersistenceMapper
		{
			get
			{
				return persistenceMapper;
			}
			set
			{
				// The mapper cannot change while active, because Setup has already taken a mapper
				// from the current one and will hand it back on deactivation.
				if (Active)
					throw new InvalidOperationException(HandlesStringRes.CantChangePMapperOnActiveSystem);
				persistenceMapper = value;
				// Keeps the cache's persistence flag matching the new mapper, including setting it
				// to false when the value is null.
				m_CacheImpl.Persistent = Persistent;
			}
		}
		private bool m_OptimisticLocking;
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryPersistence")]
		[DefaultValue(false)]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyOptimisticLocking")]
		public bool OptimisticLocking
		{
			get { return m_OptimisticLocking; }
			// A plain flag; it takes effect only when Setup runs on activation or deserialization.
			set { m_OptimisticLocking = value;	}
		}
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryPersistence")]
		[DefaultValue(false)]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyUpdateWholeObjects")]
		public bool UpdateWholeObjects
		{
			// Stored on the persistence handler, not in this class, so the value is available as
			// soon as the constructor has created it.
			get { return m_PersistenceHandlerImpl.UpdateWholeObjects; }
			set { m_PersistenceHandlerImpl.UpdateWholeObjects = value; }
		}

		/// <summary>
		/// Notified after each real change of Active and after a successful Deserialize.
		/// </summary>
		private Publisher m_ActiveChangedPublisher = new Publisher();
		public override void SubscribeToActive(ISubscriber subscriber)
		{
			m_ActiveChangedPublisher.AddSubscription(subscriber);
		}


		[LocalizableCategory(typeof (HandlesStringRes), "sCategoryBehaviour")]
		[DefaultValue(false)]
		[LocalizableDescription(typeof (HandlesStringRes), "PropertyEnforceStringLength")]
		public bool EnforceStringLength
		{
			// Stored on the frontside policy, like DefaultLinkFetchStrategy.
			get { return FrontsidePolicy.EnforceStringLength; }
			set { FrontsidePolicy.EnforceStringLength = value; }
		}

		[Obsolete]
		public void RegisterEcoService(System.Type serviceType, object service)
		{
			// Untyped registration kept for older callers; it delegates to the same provider as
			// the generic overloads.
			m_ecoServiceProvider.RegisterEcoService(serviceType, service);
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="M:EcoSpace.RegisterEcoService``1(``0)"]/*'/>
		public override void RegisterEcoService<T>(T service)
		{
			m_ecoServiceProvider.RegisterEcoService<T>(service);
		}

		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="M:EcoSpace.RegisterEcoService``1(System.Object,``0)"]/*'/>
		public override void RegisterEcoService<T>(object key, T service)
		{
			m_ecoServiceProvider.RegisterEcoService<T>(key, service);
		}


		#region Serialization
		/// <summary>
		/// Written after the header; Deserialize rejects any stream whose version differs from this
		/// value.
		/// </summary>
		private const int serializationVersion = 1;
		/// <summary>
		/// Written as a length-prefixed string first, so Deserialize can reject streams that did
		/// not come from Serialize.
		/// </summary>
		private const string serializationHeader = "Serialized EcoSpace";

		/// <summary>
		/// Writes the header, version and type system checksum, and then lets the cache,
		/// external-id service, undo component and change handler write their state to the same
		/// stream in that order.
		/// </summary>
		public override void Serialize(Stream target, EcoSpaceSerializationConfig config)
		{
			BinaryWriter writer = new BinaryWriter(target);
			writer.Write(serializationHeader);
			writer.Write(serializationVersion);
			writer.Write(TypeSystem.CheckSum);
			// Default object selection: for a persistent space with no object list and cache mode
			// Nothing, the dirty objects become the list. For example, three dirty objects become
			// three locators in config.ObjectsToSerialize.
			if (this.Persistent
				&& config.ObjectsToSerialize == null
				&& config.CacheMode == EcoSpaceSerializationConfig.CacheSerializationMode.Nothing)
			{
				config.ObjectsToSerialize =
					this.m_frontsidePolicy.ObjectRepresentationProvider.IObjectListToLocatorList(
						this.DirtyList.AllDirtyObjects());
			}

			// A locking precondition is added only when an object list exists and the lock handler
			// is present, which needs a persistent space activated or deserialized with
			// OptimisticLocking on.
			if (config.ObjectsToSerialize != null && this.m_OptimisticLockHandlerImpl != null)
			{
				config.OptimisticLockingPrecondition =
					m_OptimisticLockHandlerImpl.CreatePrecondition(config.ObjectsToSerialize);
			}

			m_CacheImpl.Serialize(target, config);
			m_ExternalIdService.Serialize(target, config);
			m_UndoImpl.Serialize(target, config);
			m_ChangeHandler.Serialize(target, config);

			// Clears the object list afterwards, including a list the caller set, so the config
			// carries no list into a later call.
			config.ObjectsToSerialize = null;
		}

		/// <summary>
		/// Restores an inactive space from a stream written by Serialize. It validates the header,
		/// version and model checksum, runs Setup, reads component state in a fixed sequence and
		/// marks the space active.
		/// </summary>
		public override void Deserialize(Stream source)
		{
			if (m_Active)
				throw new InvalidOperationException(HandlesStringRes.sDeserializingActive);
			// An empty stream and a stream already at its end are rejected separately, each with
			// its own message, before any read.
			if (source.Length == 0)
				throw new ArgumentException(HandlesStringRes.DeserializationStreamEmpty);
			if (source.Position >= source.Length)
				throw new ArgumentException(HandlesStringRes.DeserializationEndOfStream);

			// Every header failure, including the ArgumentExceptions thrown below and read errors
			// on a short stream, is rewrapped as InvalidOperationException with the original kept
			// as InnerException.
			try
			{
				BinaryReader reader = new BinaryReader(source);
				string name = reader.ReadString();
				if (name != serializationHeader)
					throw new ArgumentException(
						HandlesStringRes.DeserializationNoEcoSpace);
				int version = reader.ReadInt32();
				if (version != serializationVersion)
					throw new ArgumentException(
						HandlesStringRes.DeserializationIncompatibleVersions(version, serializationVersion));
				int checkSum = reader.ReadInt32();
				// Guards against a stream from a different model: if the stored checksum differs
				// from TypeSystem.CheckSum, both values go into the error message.
				if (checkSum != TypeSystem.CheckSum)
					throw new ArgumentException(
						HandlesStringRes.DeserializationIncompatibleModels(checkSum, TypeSystem.CheckSum));
			}
			catch (Exception e)
			{
				throw new InvalidOperationException(HandlesStringRes.DeserializationError(e.Message), e);
			}

			// Setup runs first so the mapper and the locking components exist before their state
			// is read.
			Setup();
			// Each component reads its own section from the same stream in turn, so this sequence
			// fixes the stream layout.
			m_frontsidePolicy.Deserialize(source);
			m_AutoSubscriptionService.Deserialize(source);
			m_CacheImpl.Deserialize(source);
			m_VariableFactoryService.Deserialize(source);
			m_ExtentService.Deserialize(source);
			m_StateService.Deserialize(source);
			m_VersionService.Deserialize(source);
			m_DirtyListService.Deserialize(source);
			m_ExternalIdService.Deserialize(source);
			m_UndoImpl.Deserialize(source);
			m_ChangeHandler.Deserialize(source);
			m_PersistenceHandlerImpl.Deserialize(source);
			m_PersistenceService.Deserialize(source);
			m_FetchHandlerImpl.Deserialize(source);
			// Locking state is read only when the space is persistent with OptimisticLocking on,
			// because only then did Setup create these components.
			if (Persistent)
			{
				if (OptimisticLocking)
				{
					m_OptimisticLockHandlerImpl.Deserialize(source);
					m_RegionFactoryImpl.Deserialize(source);
				}
			}
			// Sets the flag directly instead of using the Active setter, so no activation of the
			// part lists runs here; subscribers are still notified.
			m_Active = true;
			m_ActiveChangedPublisher.Send(this, EventArgs.Empty);
		}
		#endregion

		#region Typed properties
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.ObjectFactory"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IObjectFactoryService ObjectFactory
		{
			// Each typed property looks its service up in the provider on every read, rather than
			// returning the field wired in Initialize.
			get { return this.GetEcoService<IObjectFactoryService>(); }
		}

		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.ExternalIds"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IExternalIdService ExternalIds
		{
			get { return this.GetEcoService<IExternalIdService>(); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.Undo"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IUndoService Undo
		{
			get { return this.GetEcoService<IUndoService>(); }
		}

		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.States"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IStateService States
		{
			get { return this.GetEcoService<IStateService>(); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.Persistence"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IPersistenceService Persistence
		{
			get { return this.GetEcoService<IPersistenceService>(); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.Versioning"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IVersionService Versioning
		{
			get { return this.GetEcoService<IVersionService>(); }
		}

		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.DirtyList"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IDirtyListService DirtyList
		{
			get { return this.GetEcoService<IDirtyListService>(); }
		}

		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.AutoSubscriptionService"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAutoSubscriptionService AutoSubscriptionService
		{
			get { return this.GetEcoService<IAutoSubscriptionService>(); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.Extents"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IExtentService Extents
		{
			get { return this.GetEcoService<IExtentService>(); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.VariableFactory"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IVariableFactoryService VariableFactory
		{
			get { return this.GetEcoService<IVariableFactoryService>(); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.TypeSystemService"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITypeSystemService TypeSystemService
		{
			get { return this.GetEcoService<ITypeSystemService>(); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.Ocl"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IOclService Ocl
		{
			get { return this.GetEcoService<IOclService>(); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.ActionLanguage"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IActionLanguageService ActionLanguage
		{
			get { return this.GetEcoService<IActionLanguageService>(); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.OclPs"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IOclPsService OclPs
		{
			get { return this.GetEcoService<IOclPsService>(); }
		}
		/// <include file='CodeDoc.xml' path='CodeDoc/Members/member[@name="P:EcoSpace.CacheContent"]/*'/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ICacheContentService CacheContent
		{
			get { return this.GetEcoService<ICacheContentService>(); }
		}
		#endregion

		/// <summary>
		/// Gives objects GUID-based ids ahead of saving. Ids that are not already DefaultId are
		/// mapped to new DefaultIds and the mapping is applied at the bottom of the cache chain; an
		/// empty list applies an empty translation list.
		/// </summary>
		public void PreAllocateGuidID(IEnumerable<IEcoObject> list)
		{
			DataRepresentation.IdTranslationList resultTranslation = new DataRepresentation.IdTranslationList();
			// Follows NextCache links until it reaches a cache that is not chained, so the
			// translation lands in the lowest cache, below the undo layer the frontside uses.
			ICache lowerCache = FrontsidePolicy.Cache;
			while (lowerCache is ChainedCacheBase)
				lowerCache = (lowerCache as ChainedCacheBase).NextCache;

			foreach (IEcoObject eobj in list)
			{
				Locator locator = FrontsidePolicy.ObjectRepresentationProvider.LocatorForIObject(eobj.AsIObject());
				// The id is read through the frontside cache, the same cache whose chain was just
				// walked.
				DataRepresentation.ObjectId id = FrontsidePolicy.Cache.GetIdByLocator(locator);

				// Objects that already have a DefaultId are skipped. For example, an object whose
				// id is not a DefaultId and has class id 5 gets DefaultId(new GUID, 5), keeping
				// its class id.
				if (!(id is DataRepresentation.DefaultId))
				{
					DataRepresentation.DefaultId resId = new DataRepresentation.DefaultId(Guid.NewGuid(), id.ClassId);
					resultTranslation.AddTranslation(id, resId);
				}
			}

			// All translations are applied in one call after the loop, so the ids read above stay
			// unchanged until then.
			lowerCache.ApplyTranslationList(resultTranslation);
		}

		/// <summary>
		/// Assigns a GUID based ID to an existing object 
		/// </summary>
		public void PreAllocateGuidID(IEcoObject obj)
		{
			// Wraps the object in a one-element array and uses the list overload.
			PreAllocateGuidID(new IEcoObject[] { obj});
		}
	}
}
