#region Imports

using System;
using System.ComponentModel;
using System.Drawing.Design;

using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.Support;
using Eco.Support.Deriver;
using Eco.Exceptions;
using Eco.Services;
using Eco.Globalization;
using Eco.UmlRt;


#endregion

namespace Eco.Handles
{
  /// <summary>
  /// Abstract base class for handles that have a reference to another EcoHandle.
  /// </summary>
  public abstract class RootedHandle: 
    ElementHandle,
    IRooted
  {
    /// <summary>
    /// Attempts to derive a new value of the handle and, if successful, subscribes to the subscribers provided.
    /// </summary>
    /// <param name="valueChangeSubscriber">
    /// The subscriber to subscribe to value changes. May be <b>null</b>.
    /// </param>
    /// <param name="resubscribeSubscriber">
    /// The subscriber to subscribe to changes of the conditions under which a subscription
    /// failed to be established. May be <b>null</b>.
    /// </param>
    protected abstract void DeriveAndSubscribe(
      ISubscriber valueChangeSubscriber,
      ISubscriber resubscribeSubscriber);

    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    protected sealed override IOclTypeService GetOclTypeService()
    {
      // Every type service is resolved through the variable adder, so a handle with no root handle
      // answers null here rather than throwing.
      return EffectiveRootStaticContext.OclTypeService;
    }

    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    protected sealed override IOclPsTypeService GetOclPsTypeService()
    {
      return EffectiveRootStaticContext.OclPsTypeService;
    }

    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    protected sealed override IActionLanguageTypeService GetActionLanguageTypeService()
    {
      return EffectiveRootStaticContext.ActionLanguageTypeService;
    }
        
    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    protected sealed override T GetEcoService<T>(object key)
    {
      // A disabled handle, which includes one with no root handle, yields the default value
      // instead of touching the root chain.
      if (this.EffectiveEnabled)
      {
        // Service lookup is delegated one level up, and each rooted link repeats this until a root
        // handle answers from its EcoSpace.
        IEcoServiceProvider provider = this.RootHandle;
        return provider.GetEcoService<T>(key);
      }
      else
      {
        return default(T);
      }
    }
    
    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    protected sealed override object GetEcoService(Type serviceType)
    {
      // Mirrors the generic overload: disabled or unrooted handles return null, which callers such
      // as the cursor derivation check for.
      if (this.EffectiveEnabled)
      {
        IEcoServiceProvider provider = this.RootHandle;
        return provider.GetEcoService(serviceType);
      }
      else
      {
        return null;
      }
    }
    
    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    public override void RegisterEcoService<T>(T service)
    {
      // Registration needs a reachable root handle; the effective-enabled check guarantees
      // RootHandle is not null before it is dereferenced.
      if (!this.EffectiveEnabled) throw new InvalidOperationException(HandlesStringRes.HandleNotEnabled);
      this.RootHandle.RegisterEcoService<T>(service);
    }
    
    /// <summary>
    /// Explicit implementation of service discovery.
    /// </summary>
    public override void RegisterEcoService<T>(object key, T service)
    {
      if (!this.EffectiveEnabled) throw new InvalidOperationException(HandlesStringRes.HandleNotEnabled);
      this.RootHandle.RegisterEcoService<T>(key, service);
    }
    
    #region IOclExpressable members

    /// <summary>
    /// Explicit implementation of ocl expression support.
    /// </summary>
    public sealed override bool UsesVariables(IOclVariables variables)
    {
      // We know that we use local variables if the given enumerator is the one we reference
      if (this.Variables == variables) return true;

      // We have to go one link further if we know a root handle to ask that variable question to
      if (this.rootHandle != null) return this.rootHandle.UsesVariables(variables);

      // We don't use a given variable otherwise
      return false;
    }
    #endregion
    
    #region IRootHandle members


    /// <summary>
    /// Notifies the derived handle that the value of the root handle has changed in a significant way.
    /// </summary>
    internal void EffectiveRootValueChanged()
    {
      // Only marks the deriver stale; the element is recomputed lazily on the next access rather
      // than here.
      MarkSubscriptionOutOfDate();
    }
    

    /// <summary>
    /// Notifies the derived handle that the effective root static context has changed.
    /// </summary>
    internal void RootStaticContextChanged()
    {
      // Order matters: the static context is invalidated first, then the value, and the cached
      // variable list is dropped last so that it is rebuilt against the new root.
      this.StaticContextChanged();
      this.EffectiveRootValueChanged();
      effectiveVariables = null;
    }
    
    /// <summary>
    /// Notifies the derived handle that the effective static context has changed.
    /// </summary>
    protected override void StaticContextChanged()
    {
      base.StaticContextChanged();
      effectiveVariables = null;
    }
    
    /// <summary>
    /// Exposes the current value of the root, i.e. the value of the 
    /// <see cref="RootHandle"/> property or <b>null</b> if no root handle is set.
    /// </summary>
    protected IElement EffectiveRootValue()
    {
      if (this.RootHandle != null)
        return this.RootHandle.Element;
      else
        return null;
    }
    

    /// <summary>
    /// This implementation marks the subscription as out of date.
    /// </summary>
    protected override void EffectiveEnabledChanged()
    {
      // Subscriptions are dropped before listeners are told, so a listener that reads Element
      // during the notification triggers a fresh derivation.
      this.MarkSubscriptionOutOfDate();
      ElementChanged();
      base.EffectiveEnabledChanged();
    }
    
    /// <summary>
    /// Re-evaluates all expressions on demand when the handle is being accessed.
    /// Also marks the subscription as being out of date and the internal element as being invalid.
    /// </summary>
    protected void MarkSubscriptionOutOfDate()
    {
      // Clearing the element forces EnsureInternalElement to run the deriver again on the next
      // read.
      this.deriver.MarkSubscriptionOutOfDate();
      this.InternalElement = null;
    }
    
    /// <summary>
    /// The deriver takes care of validating this handle when the <see cref="SubscribedEvaluationHandle.Element"/> property is being queried.
    /// </summary>
    protected override void EnsureInternalElement()
    {
      this.deriver.EnsureCurrent();
    }

    /// <summary>
    /// The static context of the root handle, extended with the effective variables of this handle.
    /// </summary>
    protected IStaticContext EffectiveRootStaticContext
    {
      // This always returns the same adder instance; it reads the current root handle on every
      // call, so it never needs replacing when the root changes.
      get { return variableAdder; }
    }
    
    #region Private fields and types
    
    // Our deriver
    private AbstractDeriver deriver;
    // The handle that provides our root element
    private ElementHandle rootHandle;
    // Our subscriber adapters
    private sealed class RootElementChangedAdapter : SubscriberAdapterBase
    {
      #region Construction

      /// <summary>
      /// Initializes an instance based on the given parameters.
      /// </summary>
      /// <param name="subscriber">The "actual" subscriber.</param>
      public RootElementChangedAdapter(object subscriber)
        : base(subscriber) { }

      #endregion

      #region Protected methods

      /// <summary>
      /// Receives events through the adapter and forwards the message to
      /// the "actual" subscriber.
      /// </summary>
      /// <param name="sender">The sender of the event.</param>
      /// <param name="e">The event arguments.</param>
      /// <param name="actualSubscriber">The actual subscriber.</param>
      protected override void DoReceive(
        object sender, EventArgs e,
        object actualSubscriber)
      {
        // The cast yields null for any subscriber that is not a RootedHandle, which would then
        // fail with a null reference; only RootedHandle constructs these adapters.
        if (actualSubscriber == null)
          throw new ArgumentNullException("actualSubscriber");

        // "Actual subscriber" must be a RootedHandle.
        (actualSubscriber as RootedHandle).EffectiveRootValueChanged();
      }

      #endregion
    }
    private RootElementChangedAdapter rootChangedAdapter;
    // Our subscriber adapters
    private sealed class RootStaticContextChangedAdapter : SubscriberAdapterBase
    {
      #region Construction

      /// <summary>
      /// Initializes an instance based on the given parameters.
      /// </summary>
      /// <param name="subscriber">The "actual" subscriber.</param>
      public RootStaticContextChangedAdapter(object subscriber)
        : base(subscriber) { }

      #endregion

      #region Protected methods

      /// <summary>
      /// Receives events through the adapter and forwards the message to the "actual" subscriber.
      /// </summary>
      /// <param name="sender">The sender of the event.</param>
      /// <param name="e">The event arguments.</param>
      /// <param name="actualSubscriber">The actual subscriber.</param>
      protected override void DoReceive(
        object sender, EventArgs e,
        object actualSubscriber)
      {
        if (actualSubscriber == null)
          throw new ArgumentNullException("actualSubscriber");

        // "Actual subscriber" must be a RootedHandle.
        (actualSubscriber as RootedHandle).RootStaticContextChanged();
      }

      #endregion
    }
    private RootStaticContextChangedAdapter rootStaticContextChangedAdapter;
    // AbstractDeriver implementation
    private sealed class RootedHandleDeriver : AbstractDeriver
    {
      /// <summary>Constructs a RootedHandleDeriver that will derive values for the given handle.</summary>
      public RootedHandleDeriver(RootedHandle OwningRootedHandle)
      : base()
      {
        // The deriver keeps a back reference to its owning handle for its whole life; it is
        // created once in the handle's constructor.
        this.rootedHandle = OwningRootedHandle;
      }

      /// <summary>
      /// Called by the base class when an out-of-date condition has been detected.
      /// Asks the rooted handle to re-evaluate its expressions on-demand.
      /// </summary>
      protected override void DoNotifyOutOfDate()
      {
        rootedHandle.ElementChanged();
      }
      
      /// <summary>
      /// <see cref="AbstractDeriver.DoDeriveAndSubscribe"/>
      /// </summary>
      protected override void DoDeriveAndSubscribe(bool subscribe)
      {
        // Without subscribe the handle still derives its value but registers no listeners, so
        // later changes will not mark it out of date.
        if (subscribe)
          rootedHandle.DeriveAndSubscribe(ReevaluateSubscriber, this.ResubscribeSubscriber);
        else
          rootedHandle.DeriveAndSubscribe(null, null);
      }


      // Our owning rooted handle
      private RootedHandle rootedHandle;
    }
    // Extract the root node from the rooted handle in order to determine the static context for builtin variables
    private sealed class VariableAdder: IStaticContext
    {
      // The rooted handle that owns this adder
      private RootedHandle owner;
      // Extract the root node from the rooted handle in order to determine the static context for builtin variables
      private IStaticContext RootContext
      {
        // Read on every access, so the adder follows whichever root handle is currently assigned,
        // including null.
        get {return owner.RootHandle;}
      }
      /// <summary>
      /// <see cref="IStaticContext.TypeSystem"/>
      /// </summary>
      IEcoTypeSystem IStaticContext.TypeSystem
      {
        get
        {
          if (this.RootContext != null)
            return this.RootContext.TypeSystem;
          else
            return null;
        }
      }

      /// <summary>
      /// <see cref="IStaticContext.OclTypeService"/>
      /// </summary>
      IOclTypeService IStaticContext.OclTypeService
      {
        get
        {
          if (this.RootContext != null)
            return this.RootContext.OclTypeService;
          else
            return null;
        }
      }
      
      /// <summary>
      /// <see cref="IStaticContext.OclPsTypeService"/>
      /// </summary>
      IOclPsTypeService IStaticContext.OclPsTypeService
      {
        get
        {
          if (this.RootContext != null)
            return this.RootContext.OclPsTypeService;
          else
            return null;
        }
      }
      
      /// <summary>
      /// <see cref="IStaticContext.ActionLanguageTypeService"/>
      /// </summary>
      IActionLanguageTypeService IStaticContext.ActionLanguageTypeService
      {
        get
        {
          if (this.RootContext != null)
            return this.RootContext.ActionLanguageTypeService;
          else
            return null;
        }
      }
      
      /// <summary>
      /// <see cref="IStaticContext.VariableList"/>
      /// </summary>
      IExternalVariableList IStaticContext.VariableList
      {
        // Unlike the other members this one goes through the owner, so that the owner's own
        // variables and the AddRootVariables choice are included.
        get {return owner.EffectiveVariables();}
      }
      
      /// <summary>
      /// <see cref="IStaticContext.StaticUmlType"/>
      /// </summary>
      IClassifier IStaticContext.StaticUmlType
      {
        get
        {
          if (this.RootContext != null)
            return this.RootContext.StaticUmlType;
          else
            return null;
        }
      }
      
      public VariableAdder(RootedHandle owner)
      {
        this.owner = owner;
      }
    }
    private VariableAdder variableAdder;
    // The calculated effective variable collection for this handle
    private IExternalVariableList effectiveVariables;
    
    #endregion
    
    #region Construction/destruction
    
    /// <summary>
    /// Initializes a RootedHandle instance.
    /// </summary>
    protected RootedHandle()
    {
      // The deriver must exist before any property setter runs, because MarkSubscriptionOutOfDate
      // dereferences it.
      this.deriver = new RootedHandleDeriver(this);
      this.variableAdder = new VariableAdder(this);
    }

    #endregion
    
    #region Overriden members

    /// <summary>
    /// Explicit implementation of UML type access.
    /// </summary>
    protected sealed override IEcoTypeSystem GetTypeSystem()
    {
      return EffectiveRootStaticContext.TypeSystem;
    }

    /// <summary>
    /// <see cref="RootedHandle.RootHandle"/>
    /// </summary>
    public bool IsRootLinkedTo(IElementHandle handle)
    {
      // The chain is walked recursively through IRooted links; the setter's circularity check
      // keeps this walk finite.
      if (handle == this.RootHandle)
        return true;

      if (this.RootHandle is IRooted)
        return (this.RootHandle as IRooted).IsRootLinkedTo(handle);

      return false;
    }

    /// <summary>
    /// Implement simple inheritance of the Active property: If our
    /// effective root handle is != null, subscription is to be handled through that suite.
    /// </summary>
    protected override void SubscribeToDownstreamActive(ISubscriber subscriber)
    {
      // With no root handle nothing is subscribed, which matches EffectiveEnabled being false in
      // that case.
      if (this.RootHandle != null)
      {
        this.RootHandle.SubscribeToEffectiveEnabled(subscriber);
      }
    }

    #endregion
    
    #region Public and protected properties
    /// <summary>
    /// The handle that is used to obtain the root element that is used
    /// as the context for attribute expression evaluation.
    /// </summary>
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyRootHandle")]
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryConnections")]
    [Browsable(true)]
    [DefaultValue(null)]
    [Editor("Eco.Handles.Design.RootHandleEditor, Eco.Handles.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(UITypeEditor))]
    public ElementHandle RootHandle
    {
      get { return rootHandle; }
      set
      {
        if (this.RootHandle != value)
        {
          // Rejects self-rooting and any root whose chain already reaches this handle; for
          // example, if A is the root of B, then setting B as the root of A throws.
          if (value == this || (value is RootedHandle && (value as RootedHandle).IsRootLinkedTo(this)))
            throw new EcoException(HandlesStringRes.sCircularReference);
          // The previous root is kept only to detect a transition to or from null.
          IElementHandle h = rootHandle;
          // The old adapters are deactivated rather than unsubscribed, and new instances are made,
          // so stale notifications from the previous root are ignored.
          if (rootChangedAdapter != null)
            rootChangedAdapter.Deactivate();
          if (rootStaticContextChangedAdapter != null)
            rootStaticContextChangedAdapter.Deactivate();
          rootChangedAdapter = new RootElementChangedAdapter(this);
          rootStaticContextChangedAdapter = new RootStaticContextChangedAdapter(this);
          rootHandle = value;
          // Runs after rootHandle is assigned, since the active subscription is taken from the new
          // root.
          this.UpdateActiveSubscription();
          if (this.RootHandle != null)
          {
            this.RootHandle.SubscribeToElement(rootChangedAdapter);
            this.RootHandle.SubscribeToStaticContext(rootStaticContextChangedAdapter);
          }
          // Enabled state can only flip when the root goes to or from null; a swap between two
          // non-null roots leaves it to RootStaticContextChanged.
          if ((h == null || value == null) && this.Enabled)
            this.EffectiveEnabledChanged();
          RootStaticContextChanged();
        }
      }
    }
    
    /// <summary>
    /// <see cref="EcoHandleBase.EffectiveVariables"/>
    /// </summary>
    protected override IExternalVariableList EffectiveVariables()
    {
      // The result is cached until a static-context change clears it. It stays null when there are
      // no root variables and no local variables.
      if (this.effectiveVariables == null)
      {
        IStaticContext rootContext = this.RootHandle;
        // The root's list is used as is and is not copied; any local variables are merged on top
        // of it.
        if (this.addRootVariables && this.RootHandle != null && rootContext.VariableList != null)
          this.effectiveVariables = rootContext.VariableList;

        if (this.Variables != null)
          this.effectiveVariables = MergeVariables(this.effectiveVariables, Variables.OclVariableCollection);
      }
      return this.effectiveVariables;
    }
    
    /// <summary>
    /// If this property is <b>true</b>, the effective variable scope of the handle will include the variables of the root handle.
    /// This allows access to variables in expressions of any depth in nested handles.
    /// </summary>
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryOCL")]
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyAddRootVariables")]
    [Browsable(true)]
    [DefaultValue(false)]
    public bool AddRootVariables
    {
      get { return addRootVariables; }
      set
      {
        if (this.AddRootVariables != value)
        {
          addRootVariables = value;
          // Toggling this changes which variables expressions can see, so the cached list and the
          // static context must be invalidated.
          StaticContextChanged();
        }
      }
    }
    private bool addRootVariables;

    /// <summary>
    /// <see cref="IEnabledElement.EffectiveEnabled"/> </summary> <remarks> 
    /// Evaluates true if <see cref="IEnabledElement.Enabled"/> and a
    /// not-<b>null</b> <see cref="RootHandle"/> is present and
    /// <see cref="RootedHandle.RootHandle"/> is effectively enabled.
    /// </remarks>
    public override bool EffectiveEnabled
    {
      get
      {
        // Disabled state propagates downward: a disabled handle anywhere up the chain disables
        // every handle below it.
        return this.Enabled
          && this.RootHandle != null
          && this.RootHandle.EffectiveEnabled;
      }
    }
    #endregion
    #endregion
  }
}
