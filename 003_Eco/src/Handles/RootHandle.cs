#region Imports

using System;
using System.ComponentModel;

using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Support;
using Eco.Services;
using Eco.Exceptions;
using Eco.Globalization;
using System.Drawing.Design;

#endregion

namespace Eco.Handles
{
  /// <summary>
  /// Abstract base class for a handle that connects to an EcoSpace.
  /// </summary>
  public abstract class RootHandle: 
    ElementHandle,
    IHasTypeSystem
  {
    /// <summary>
    /// Overridden version of the Dispose method.
    /// </summary>
    /// <param name="disposing">
    /// If <b>true</b>, will release managed resources. Typically, this will be
    /// <b>true</b> if Dispose was called directly by the application. Otherwise, the
    /// garbage collector has invoked the Dispose method.
    /// </param>
    /// <remarks>
    /// This version will detach from its handle target.
    /// </remarks>
    protected override void Dispose(bool disposing)
    {
      // The base disposal runs even when detaching from the EcoSpace throws.
      try
      {
        if (disposing)
          this.EcoSpace = null;
      }
      finally
      {
        base.Dispose(disposing);
      }
    }
            
    /// <summary>
    /// Explicit implementation of UML type resolution.
    /// </summary>
    protected sealed override IClassifier GetStaticUmlType()
    {
      // An empty type name means the handle is untyped, and null is returned; a name that is set
      // but not found in the type system throws instead.
      if (this.GetTypeSystem() != null && !String.IsNullOrEmpty(this.StaticValueTypeName))
      {
        IClassifier clsfr = this.GetTypeSystem().GetClassifierByName(this.StaticValueTypeName);
        if (clsfr == null)
          throw new InvalidOperationException(HandlesStringRes.UnknownTypeName(this.StaticValueTypeName));

        return clsfr;
      }

      return null;
    }

    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    protected sealed override object GetEcoService(Type serviceType)
    {
      if (this.EffectiveEnabled)
        return this.InternalGetEcoService(serviceType);
      else
        return null;
    }

    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    protected sealed override T GetEcoService<T>(object key)
    {
      if (this.EffectiveEnabled)
        return this.InternalGetEcoService<T>(key);
      else
        return default(T);
    }

    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    public override void RegisterEcoService<T>(T service)
    {
      if (!this.EffectiveEnabled)
        throw new InvalidOperationException(HandlesStringRes.HandleNotEnabled);

      this.GetInternalServiceProvider().RegisterEcoService<T>(service);
    }

    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    public override void RegisterEcoService<T>(object key, T service)
    {
      if (!this.EffectiveEnabled)
        throw new InvalidOperationException(HandlesStringRes.HandleNotEnabled);

      this.GetInternalServiceProvider().RegisterEcoService<T>(key, service);
    }
    
    // Service lookup helper
    private IEcoServiceProvider GetInternalServiceProvider()
    {
      // A live EcoSpace is preferred; without one, services come from the static services of the
      // configured EcoSpace type, which allows design-time type info without an instance.
      if (this.EcoSpace != null)
      {
        return this.EcoSpace;
      }
      else
      {
        Type type = this.EcoSpaceType;
        if (type == null) 
          return null;

        // The EcoSpace type must expose a public static GetTypeSystemService method, and its
        // result must implement ITypeSystemService, or configuration fails with an EcoException.
        System.Reflection.MethodInfo method = type.GetMethod("GetTypeSystemService", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
        if (method == null)
          throw new EcoException(HandlesStringRes.sGetTypeSystemServiceMissing(type.ToString()));

        ITypeSystemService typeSystemService = method.Invoke(null, null) as ITypeSystemService;
        if (typeSystemService == null)
          throw new EcoException(HandlesStringRes.sNotATypeSystemProvider(type.ToString()));

        return typeSystemService.StaticEcoServices;
      }
    }

    // Extracted because the generic variant does not work from Microsoft.jscript
    private object InternalGetEcoService(Type serviceType)
    {
      IEcoServiceProvider inner = this.GetInternalServiceProvider();
      if (inner != null)
        return inner.GetEcoService(serviceType);

      return null;
    }

    // Extracted because the generic variant does not work from Microsoft.jscript
    private T InternalGetEcoService<T>(object key)
      where T: class
    {
      IEcoServiceProvider inner = this.GetInternalServiceProvider();
      if (inner != null)
        return inner.GetEcoService<T>(key);

      return default(T);
    }

    /// <summary>
    /// Implement simple inheritance of the Active property. If our
    /// effective EcoSpace /EcoSpaceType-handle is != null, subscription is to be handled through that.
    /// </summary>
    protected override void SubscribeToDownstreamActive(ISubscriber subscriber)
    {
      if (this.EcoSpace != null)
      {
        this.EcoSpace.SubscribeToActive(subscriber);
      }
    }

    /// <summary>
    /// Called when the effective <see cref="EnabledElement.Enabled"/> property changes.
    /// </summary>
    protected override void EffectiveEnabledChanged()
    {
      base.EffectiveEnabledChanged();
      ElementChanged();
    }

    /// <summary>
    /// Evaluates true if the handle is enabled and its <see cref="EcoSpace"/> is set and active.
    /// </summary>
    public override bool EffectiveEnabled
    {
      get
      {
        return this.Enabled
          && this.EcoSpace != null
          && this.EcoSpace.Active;
      }
    }
    
    /// <summary>
    /// Explicit implementation of type system access.
    /// </summary>
    protected sealed override IEcoTypeSystem GetTypeSystem()
    {
      // Obtain the type system from the server handle
      ITypeSystemService tss = (ITypeSystemService)this.InternalGetEcoService(typeof(ITypeSystemService));
      if (tss == null)
        return null;
      return tss.TypeSystem;
    }
    
    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    protected sealed override IOclTypeService GetOclTypeService()
    {
      return (IOclTypeService)this.InternalGetEcoService(typeof(IOclTypeService));
    }
    
    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    protected sealed override IOclPsTypeService GetOclPsTypeService()
    {
      return (IOclPsTypeService)this.InternalGetEcoService(typeof(IOclPsTypeService));
    }

    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    protected sealed override IActionLanguageTypeService GetActionLanguageTypeService()
    {
      return (IActionLanguageTypeService)this.InternalGetEcoService(typeof(IActionLanguageTypeService));
    }    
    
    #region IOclExpressable members

    /// <summary>
    /// Explicit implementation of ocl expression support.
    /// </summary>
    public sealed override bool UsesVariables(IOclVariables variables)
    {
      // A root handle is the top of the chain, so only its own variables can match.
      return this.Variables == variables;
    }

    #endregion

    #region Public and protected properties

    #region ECO space and type access

    private EcoSpace m_EcoSpace;
    /// <summary>
    /// The handle to the ECOSPACE that is used for retrieving objects
    /// and evaluating expressions.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public EcoSpace EcoSpace
    {
      get {return m_EcoSpace;}
      set
      {
        if (this.EcoSpace != value)
        {
          EcoSpace oldEcoSpace = this.EcoSpace;
          m_EcoSpace = value;
          this.UpdateActiveSubscription();
          // Enabled can only change when the EcoSpace goes to or from null, which mirrors the
          // RootedHandle.RootHandle setter.
          if ((oldEcoSpace == null || value == null) && Enabled)
            EffectiveEnabledChanged();
          EcoSpaceChanged();
        }
      }
    }

    // Validates the new EcoSpace and refreshes the static context
    private void EcoSpaceChanged()
    {
      CheckType();
      StaticContextChanged();
    }

    /// <summary>
    /// <see cref="IHasTypeSystem.TypeSystem"/>
    /// </summary>
    IEcoTypeSystem IHasTypeSystem.TypeSystem
    {
      get { return GetTypeSystem(); }
    }
    
    /// <summary>
    /// <see cref="IHasTypeSystem.IsHookedUp"/>
    /// </summary>
    bool IHasTypeSystem.IsHookedUp
    {
      get { return EcoSpaceType != null; }
    }

    private string m_StaticValueTypeName = String.Empty;
    /// <summary>
    /// The name of the expected static type of the root element.
    /// </summary>
    [DefaultValue("")]
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyStaticValueTypeName")]
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryTypes")]
    [Editor("Eco.Handles.Design.AnyTypeNameSelectorEditor, Eco.Handles.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof (UITypeEditor))]
    public string StaticValueTypeName
    {
      get { return m_StaticValueTypeName; }
      set
      {
        //allow any value
        if (value == null)
          value = String.Empty;

        if (value != m_StaticValueTypeName)
        {
          m_StaticValueTypeName = value;
          this.StaticContextChanged();
        }
      }
    }
    #endregion

    #region Eco Space Type
    /// <summary>
    /// The .NET type of the <see cref="EcoSpace"/>, resolved from <see cref="EcoSpaceTypeName"/>.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Type EcoSpaceType
    {
      get
      {
        // The cache is valid only while its name still matches EcoSpaceTypeName, so renaming the
        // type name alone is enough to invalidate it.
        if (m_EcoSpaceType != null && m_EcoSpaceType.ToString() == this.EcoSpaceTypeName)
          return m_EcoSpaceType;

        m_EcoSpaceType = null;
        ISite site = null;
        // Resolution runs without a designer site, because site stays null.
        Type resolvedType = TypeSupport.ResolveType(this.EcoSpaceTypeName, site, typeof(EcoSpace));
        // The resolved type is only cached outside the designer
        if (!this.DesignMode)
          m_EcoSpaceType = resolvedType;
        return resolvedType;
      }
      set
      {
        if (value != m_EcoSpaceType)
        {
          // In design mode nothing is cached, so the type is re-resolved from the name on each
          // read.
          if (!this.DesignMode)
            m_EcoSpaceType = value;
          if (value == null)
            m_EcoSpaceTypeName = String.Empty;
          else
            m_EcoSpaceTypeName = value.ToString();
          StaticContextChanged();
        }
      }
    }

    /// <summary>
    /// The (assembly qualified) name of the .NET class representing the <see cref="EcoSpace"/>.
    /// </summary>
    /// <example>Using the name of the test database: "_TestDB.TestEcoSpace, EcoSpaceProxyAssembly".
    /// </example>
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyEcoSpaceTypeName")]
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryTypes")]
    [TypeConverter("Eco.Handles.Design.EcoSpaceTypeNameTypeConverter, Eco.Handles.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
    [DefaultValue("")]
    public string EcoSpaceTypeName
    {
      get {return m_EcoSpaceTypeName;}
      set
      {
        if (this.EcoSpaceTypeName != value)
        {
          m_EcoSpaceTypeName = value;
          m_EcoSpaceType = null; // invalidate any direct type reference
          // Do a refresh from the using program
          StaticContextChanged();
        }
      }
    }

    private Type m_EcoSpaceType = null;
    private String m_EcoSpaceTypeName = String.Empty;

    #endregion
    #endregion
    #region Public and protected members

    /// <summary>
    /// Refresh the type information in the handle, e.g. if the underlying UML model has changed in the database.
    /// </summary>
    public void RefreshTypeInfo()
    {
      this.StaticContextChanged();
    }

    /// <summary>
    /// Verifies that the necessary constraints are fulfilled in order to
    /// be able to use the handle. A <see cref="InvalidOperationException"/> is thrown if any condition is not met.
    /// </summary>    
    protected void EnsureConfigured()
    {
      // The checks run in dependency order: name, then resolved type, then static type name, then
      // classifier, then instance. The first failure is reported.
      if (String.IsNullOrEmpty(this.EcoSpaceTypeName))
        throw new InvalidOperationException(HandlesStringRes.sHandleHasNoEcoSpaceTypeName);

      if (this.EcoSpaceType == null)
        throw new InvalidOperationException(HandlesStringRes.sUnableToResolveEcoSpaceTypeName(this.EcoSpaceTypeName));

      if (String.IsNullOrEmpty(this.StaticValueTypeName))
        throw new InvalidOperationException(HandlesStringRes.sHandleHasNoStaticValueTypeName);

      if (this.GetStaticUmlType()  == null)
        throw new InvalidOperationException(HandlesStringRes.UnknownTypeName(this.StaticValueTypeName));

      if (this.EcoSpace == null)
        throw new InvalidOperationException(HandlesStringRes.sHandleHasNoEcoSpace);

    }
    #endregion
  }
}
