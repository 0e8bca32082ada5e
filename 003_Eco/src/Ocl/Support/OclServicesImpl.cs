using System;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL services of an EcoSpace over its type system: the OCL service (registered as
  /// IOclService and IOclTypeService) and the action language service, each with the standard
  /// operations installed. The service provider is the EcoSpace's; evaluation takes the
  /// variable factory and the other services from it when it runs, so they may be registered
  /// after this is made.
  /// </summary>
  public class OclServicesImpl
  {
    private readonly OclServiceImpl m_OclService;
    private readonly ActionLanguageServiceImpl m_ActionLanguageService;
    private readonly OclPsServiceImpl m_OclPsService;

    public OclServicesImpl(IEcoTypeSystem typeSystem, IEcoServiceProvider serviceProvider)
    {
      if (typeSystem == null)
        throw new ArgumentNullException("typeSystem");
      m_OclService = new OclServiceImpl(typeSystem, serviceProvider);
      m_ActionLanguageService = new ActionLanguageServiceImpl(typeSystem, serviceProvider);
      m_OclPsService = new OclPsServiceImpl(serviceProvider);
      // The model's methods: queries in both services, the others only in the action language.
      OclMethodInstaller.InstallQueryMethods(m_OclService, typeSystem);
      OclMethodInstaller.InstallMethods(m_ActionLanguageService, typeSystem, OclMethodsFilter.All);
      // The state operations only read objects; the operations that change objects and lists
      // are the action language's.
      InstallStateOperations(m_OclService);
      InstallStateOperations(m_ActionLanguageService);
      m_ActionLanguageService.InstallOperation(new OclAssign());
      m_ActionLanguageService.InstallOperation(new OclSetToNull());
      m_ActionLanguageService.InstallOperation(new Ocl_ListRemoveAt());
      m_ActionLanguageService.InstallOperation(new Ocl_ListClear());
      m_ActionLanguageService.InstallOperation(new Ocl_oclSingleton());
    }

    private static void InstallStateOperations(ITypeService typeService)
    {
      typeService.InstallOperation(new Ocl_oclIsInState());
      typeService.InstallOperation(new Ocl_oclGetStates());
      typeService.InstallOperation(new Ocl_oclGetTriggers());
    }

    /// <summary>
    /// The OCL service: type queries and evaluation of expressions.
    /// </summary>
    public IOclService OclService
    {
      get { return m_OclService; }
    }

    /// <summary>
    /// The action language service.
    /// </summary>
    public IActionLanguageService ActionLanguageService
    {
      get { return m_ActionLanguageService; }
    }

    /// <summary>
    /// The OCL PS service (registered as IOclPsService and IOclPsTypeService).
    /// </summary>
    public OclPsServiceImpl OclPsService
    {
      get { return m_OclPsService; }
    }

    /// <summary>
    /// The services of the EcoSpace that the operations on objects use; the EcoSpace sets them
    /// when it wires its parts.
    /// </summary>
    public IExtentService ExtentService { get; set; }

    public IExternalIdService ExternalIdService { get; set; }

    public IPersistenceService PersistenceService { get; set; }

    public IVersionService VersionService { get; set; }

    public IAutoSubscriptionService AutoSubscriptionService { get; set; }

    public IUndoService UndoService { get; set; }

    public IVariableFactoryService VariableFactory { get; set; }

    public IObjectFactoryService ObjectFactory { get; set; }

    /// <summary>
    /// The cache, and the frontside that maps its locators to objects.
    /// </summary>
    public Eco.Cache.ICache Cache { get; set; }

    public Eco.Framework.IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

    /// <summary>
    /// Forgets the checked expressions that the OCL service keeps for type queries.
    /// </summary>
    public void ClearCachedExpressions()
    {
      m_OclService.ClearCachedExpressions();
    }
  }
}
