using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Eco.ObjectRepresentation;
using Eco.Support;
using Eco.UmlRt;
using Eco.Exceptions;
using Eco.Services;
using Eco.Subscription;
using Eco.Globalization;

namespace Eco.Handles
{
  /// <summary>
  /// ElementHandles represent a designated model element(s) for use in data bining in the GU.
  /// </summary>
  [LocalizableCategoryAttribute(typeof(ElementHandle), "ComponentCategoryHandles")]
  public abstract class ElementHandle : Component, IElementHandle, IStaticContext,
      IEcoServiceProvider, ISubscribableElementProvider, IElementProvider, INotifyOnIdle,
      ISupportInitialize, IList, ICollection, IEnumerable, INotifyCollectionChanged
  {
    private HandleAdapter m_HandleAdapter;
    private ColumnCollection m_Columns;
    private NestingCollection m_Nestings;
    private IElement m_InternalElement;
    private ActiveChangedAdapter m_ActiveChangedAdapter;
    private VariablesChangedAdapter m_VariablesChangedAdapter;
    private OclVariables m_Variables;

    #region Constructors and destructors

    /// <summary>
    /// Constructor that must be called by subclasses
    /// </summary>
    public ElementHandle()
      : base()
    {
      // Each handle joins the display queue as it is built, so EnsureAllBindingLists can bring it
      // current later. Subclasses override AutoQueue to opt out. AutoQueue is virtual and runs
      // before a subclass constructor body, so an override must not depend on fields that
      // constructor sets.
      if (AutoQueue)
        DisplayQueue.Add(this);
    }

    /// <summary>
    /// True if the handle should be added to the display queue when constructed
    /// </summary>
    protected virtual bool AutoQueue
    {
      get { return true; }
    }

    void INotifyOnIdle.NotifyOnIdle()
    {
      // The adapter is built lazily on idle, and only while the handle is effectively enabled.
      // Disabled handles never get a binding list this way. An adapter that already exists is
      // kept.
      if (EffectiveEnabled && m_HandleAdapter == null)
        EnsureHandleAdapter();
    }

    /// <summary>
    /// Disposes internal state in the handle
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          // Setting Enabled to false runs the change path first, so subscribers hear that the
          // handle is disabled before its element and variables are dropped. The Variables setter
          // is bypassed here, so no static context change is sent on dispose.
          Enabled = false;
          m_InternalElement = null;
          m_Variables = null;
        }
      }
      finally
      {
        // The base Component dispose always runs, even when clearing the handle's state throws.
        base.Dispose(disposing);
      }
    }

    #endregion Constructors and destructors
    #region Properties

    /// <summary>
    /// List of columns to be shown to the user.
    /// </summary>
    [LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyColumns")]
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryPresentation")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ColumnCollection Columns
    {
      get
      {
        if (m_Columns == null)
        {
          // The first read creates the collection and hooks its change event, so any later edit to
          // the columns rebuilds the adapter's properties.
          m_Columns = new ColumnCollection(new ItemStaticContext(this));
          m_Columns.OnChange += ColumnsOrNestingsChanged;
        }
        return m_Columns;
      }
    }

    /// <summary>
    /// List of nested element lists that will be included in output from this element list
    /// </summary>
    [LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyNestings")]
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryPresentation")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public NestingCollection Nestings
    {
      get
      {
        if (m_Nestings == null)
        {
          // Nestings get the same lazy creation and the same change hook as Columns.
          m_Nestings = new NestingCollection(this);
          m_Nestings.OnChange += ColumnsOrNestingsChanged;
        }
        return m_Nestings;
      }
    }

    /// <summary>
    /// True if you want to have a column in the worksheet that will represent the associations and attributes
    /// of the static class specified in the StaticUmlType property. 
    /// </summary>
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyAddDefaultProperties")]
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryPresentation")]
    [DefaultValue(true)]
    public bool AddDefaultProperties
    {
      get { return m_AddDefaultProperties; }
      set
      {
        // Every presentation option below follows the same pattern. Assigning the current value
        // does nothing; a real change reruns SetupProperties, which itself does nothing until the
        // adapter exists and initialization has ended.
        if (value != m_AddDefaultProperties)
        {
          m_AddDefaultProperties = value;
          SetupProperties();
        }
      }
    }
    private bool m_AddDefaultProperties = true;

    /// <summary>
    /// The option controls how the element list should behave when the element designated
    /// by the handle is deleted. In design mode, NullRowMode.None is always used.
    /// </summary>
    [LocalizableDescription(typeof(HandlesStringRes), "sNullRowMode")]
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryPresentation")]
    [DefaultValue(NullRowMode.None)]
    public NullRowMode NullRowMode
    {
      get { return m_NullRowMode; }
      set
      {
        if (value != m_NullRowMode)
        {
          m_NullRowMode = value;
          SetupProperties();
        }
      }
    }
    private NullRowMode m_NullRowMode = NullRowMode.None;

    /// <summary>
    /// Include members of the designated class in the handle
    /// </summary>
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryPresentation")]
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyMemberVisibility")]
    [DefaultValue(MemberVisibility.PublicOnly)]
    public MemberVisibility MemberVisibility
    {
      get { return m_MemberVisibility; }
      set
      {
        if (value != m_MemberVisibility)
        {
          m_MemberVisibility = value;
          SetupProperties();
        }
      }
    }
    private MemberVisibility m_MemberVisibility = MemberVisibility.PublicOnly;

    /// <summary>
    /// True to add a property named 'self' that returns the underlying element itself.
    /// The property cannot be used for setting values.
    /// </summary>
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyAddSelfColumn")]
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryPresentation")]
    [DefaultValue(false)]
    public bool AddSelfColumn
    {
      get { return m_AddSelfColumn; }
      set
      {
        if (value != m_AddSelfColumn)
        {
          m_AddSelfColumn = value;
          SetupProperties();
        }
      }
    }
    private bool m_AddSelfColumn = false;

    /// <summary>
    /// True to add a property named 'externalId' that retrieves the external Id of a handled element. The
    /// property cannot be used for setting values.
    /// </summary>
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyAddExternalId")]
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryPresentation")]
    [DefaultValue(false)]
    public bool AddExternalId
    {
      get { return m_AddExternalId; }
      set
      {
        if (value != m_AddExternalId)
        {
          m_AddExternalId = value;
          SetupProperties();
        }
      }
    }
    private bool m_AddExternalId = false;

    /// <summary>
    /// True to add default nestings for all AssociationEnds of the designated element type.
    /// </summary>
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyAddDefaultNestings")]
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryPresentation")]
    [DefaultValue(false)]
    public bool AddDefaultNestings
    {
      get { return m_AddDefaultNestings; }
      set
      {
        if (value != m_AddDefaultNestings)
        {
          m_AddDefaultNestings = value;
          SetupProperties();
        }
      }
    }
    private bool m_AddDefaultNestings = false;

    /// <summary>
    /// True to allow new rows to be added to the list.
    /// </summary>
    [LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyAllowNew")]
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryBehaviour")]
    [DefaultValue(false)]
    public bool AllowNew
    {
      get { return m_AllowNew; }
      set
      {
        if (value != m_AllowNew)
        {
          m_AllowNew = value;
          SetupProperties();
        }
      }
    }
    private bool m_AllowNew = false;

    /// <summary>
    /// Sorting is on by default. This must match the DefaultValue attribute, or designer
    /// serialization will drop or add the setting wrongly.
    /// </summary>
    private bool m_SupportSorting = true;
    /// <summary>
    /// True to support sorting
    /// </summary>
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryBehaviour")]
    [LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertySupportSorting")]
    [DefaultValue(true)]
    public bool SupportSorting
    {
      get { return m_SupportSorting; }
      set
      {
        if (value != m_SupportSorting)
        {
          m_SupportSorting = value;
          SetupProperties();
        }
      }
    }

    private FilterMode m_FilterMode = FilterMode.None;
    /// <summary>
    /// Controls how filtering is supported.
    /// </summary>
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryBehaviour")]
    [LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyFilterMode")]
    [DefaultValue(FilterMode.None)]
    public FilterMode FilterMode
    {
      get { return m_FilterMode; }
      set
      {
        if (value != m_FilterMode)
        {
          m_FilterMode = value;
          SetupProperties();
        }
      }
    }

    /// <summary>
    /// Returns the underlying binding list, mostly intended for internal use
    /// </summary>
    /// <returns>the binding list</returns>
    public IList GetList()
    {
      // Reading the list forces the adapter into existence, even when the handle is disabled or is
      // still initializing.
      return (HandleAdapter.List);
    }

    /// <summary>
    /// The underlying binding list
    /// </summary>
    [Browsable(false)]
    public IList List
    {
      get { return HandleAdapter.List; }
    }

    private void SetupProperties()
    {
      // While ISupportInitialize is in progress, or before any adapter exists, option changes are
      // only stored. EndInit, and later EnsureHandleAdapter, apply them all in one pass.
      if (!IsInitializing && m_HandleAdapter != null)
      {
        // In design mode the null-row behaviour is forced to None whatever NullRowMode holds,
        // which matches the property's documented rule.
        if (DesignMode)
          HandleAdapter.SetupProperties(Columns, AddDefaultProperties, AddDefaultNestings,
                             AddExternalId, AddSelfColumn, MemberVisibility, Nestings, DesignMode,
                             NullRowMode.None, m_SupportSorting, m_AllowNew, m_FilterMode);
        else
          HandleAdapter.SetupProperties(Columns, AddDefaultProperties, AddDefaultNestings,
                             AddExternalId, AddSelfColumn, MemberVisibility, Nestings, DesignMode,
                             NullRowMode, m_SupportSorting, m_AllowNew, m_FilterMode);
      }
    }

    private void EnsureHandleAdapter()
    {
      if (m_HandleAdapter == null)
      {
        // The field is set before SetupProperties runs. SetupProperties tests m_HandleAdapter and
        // then reads HandleAdapter, so this order keeps it from recursing into a second
        // construction.
        m_HandleAdapter = new HandleAdapter(this);
        SetupProperties();
      }
    }

    private HandleAdapter HandleAdapter
    {
      get
      {
        EnsureHandleAdapter();
        return m_HandleAdapter;
      }
    }

    private bool ColumnNameExists(string name)
    {
      for (int i = 0; i < Columns.Count; i++)
      {
        // Column names are compared without regard to case. A column "Name" therefore blocks a
        // default column "name".
        if (Eco.Support.EcoSupport.CaseIndependentEqual(name, Columns[i].Name))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Attributes become "self.&lt;name&gt;". A to-one association end becomes
    /// "self.&lt;name&gt;.asString". Any other upper bound marks the column as nested. For example,
    /// an end "orders" with multiplicity 0..* gives the expression "self.orders" with Nested =
    /// true.
    /// </summary>
    private static AbstractColumn MakeNewColumn(IStructuralFeature sf)
    {
      OclColumn column = new OclColumn();
      column.Expression = "self." + sf.Name;
      column.Name = sf.Name;
      if (sf.FeatureType == FeatureType.AssociationEnd)
      {
        IAssociationEnd asEnd = sf as IAssociationEnd;
        if (asEnd.Multiplicity.Upper == 1)
          column.Expression += ".asString";
        else
          column.Nested = true;
      }
      return column;
    }

    private static bool ShowMember(VisibilityKind visibility, MemberVisibility memberVisibility)
    {
      // Private members appear only under AllMembers. Protected members need ProtectedOrHigher or
      // AllMembers. Every other visibility always appears.
      if (visibility == VisibilityKind.Private && memberVisibility != MemberVisibility.AllMembers)
        return false;
      else if (visibility == VisibilityKind.Protected &&
               (memberVisibility != MemberVisibility.ProtectedOrHigher && memberVisibility != MemberVisibility.AllMembers))
        return false;
      else
        return true;
    }

    /// <summary>
    /// Auxiliary function to create default handle columns corresponding to default member list
    /// of the designated type. Note that attributes and navigable to-one associations
    /// will be converted to an OCL string, any other associations will be replaced with
    /// a nested column.
    /// </summary>
    public void CreateDefaultColumns()
    {
      // The item type is taken from the static type, so a list-typed handle produces columns for
      // its element class.
      IClassifier type = HandleUtils.ItemType(((IStaticContext)this).StaticUmlType);
      IClass classType = type as IClass;
      if (classType != null)
      {
        // Members are filtered by the handle's MemberVisibility. A member whose name is already
        // used by a column is skipped, so running this twice adds no duplicates.
        for (int i = 0; i <= classType.AllStructuralFeatures.Count - 1; i++)
        {
          IStructuralFeature sf = classType.AllStructuralFeatures[i];
          if (!ShowMember(sf.Visibility, MemberVisibility))
            continue;
          if (sf is IAttribute)
          {
            if (!ColumnNameExists(sf.Name))
              Columns.Add(MakeNewColumn(sf));
          }
          else if (sf is IAssociationEnd)
          {
            IAssociationEnd asEnd = sf as IAssociationEnd;
            // Unnamed or non-navigable ends are skipped, because there is no name to form
            // "self.<name>" from.
            if (asEnd.Name.Length > 0 && asEnd.IsNavigable)
            {
              if (!ColumnNameExists(asEnd.Name))
                Columns.Add(MakeNewColumn(sf));
            }
          }
        }
      }
      else if (type is IPrimitiveType)
      {
        // A primitive item type gets a single unnamed column showing the value itself. This branch
        // has no duplicate check, so each call adds another column.
        OclColumn column = new OclColumn();
        column.Expression = "self";
        Columns.Add(column);
      }
    }

    #endregion Properties
    #region Events

    // Notified by column and nesting collections when a column or nesting has been added, inserted,
    // deleted or moved, or if a new Column or Nesting collection has been set
    private void ColumnsOrNestingsChanged(object dummy1, EventArgs dummy2)
    {
      SetupProperties();
    }

    private void OptionsChanged()
    {
    }

    /// <summary>
    /// Add or remove an event handler to be called when a handle is about to derive one of its columns
    /// </summary>
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryDerivation")]
    [LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyDeriveValue")]
    public event DeriveEventHandler DeriveValue
    {
      // Subscribing forces the adapter to be created. Handlers attach to the adapter's current
      // tuple descriptor.
      add { HandleAdapter.TupleDescriptor.DeriveValue += value; }
      remove { HandleAdapter.TupleDescriptor.DeriveValue -= value; }
    }

    /// <summary>
    /// Add or remove an event handler to be called whe a handle is about to derive one
    /// of its columns in reverse
    /// </summary>
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryDerivation")]
    [LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyReverseDeriveValue")]
    public event ReverseDeriveEventHandler ReverseDeriveValue
    {
      add { HandleAdapter.TupleDescriptor.ReverseDeriveValue += value; }
      remove { HandleAdapter.TupleDescriptor.ReverseDeriveValue -= value; }
    }
    #endregion Events
    #region Auxiliary methods

    /// <summary>
    /// Returns the value of the named property in the given row
    /// </summary>
    /// <param name="row"></param>
    /// <param name="columnName"></param>
    /// <returns></returns>
    public object GetRenderedValue(int row, string columnName)
    {
      // This cast assumes the adapter's list is a RenderedList of AbstractRenderedTuple whose
      // context is an ITupleRenderingContext. The column name is matched with its second argument
      // set to false.
      PropertyDescriptorSilverlight propDesc = 
        ((ITupleRenderingContext) (HandleAdapter.List as RenderedList<AbstractRenderedTuple>).Context).TupleDescriptor.Find(columnName, false);
      if (propDesc == null)
        throw new ArgumentException(HandlesStringRes.HandleHasNoPropertyNamedSo(columnName));
      // The row is checked against the live list count after the column lookup, so an unknown
      // column is reported before a bad row.
      if (row < 0 || row >= HandleAdapter.List.Count)
        throw new IndexOutOfRangeException(HandlesStringRes.ParameterRowIsOutOfRange(row, HandleAdapter.List.Count) );
      // Rows are assumed to be RenderedTuple and the descriptor a RenderedTuplePropertyDescriptor.
      RenderedTuple tuple = HandleAdapter.List[row] as RenderedTuple;
      RenderedTuplePropertyDescriptor tupleDesc = propDesc as RenderedTuplePropertyDescriptor;
      AbstractRenderedTupleProperty prop = tuple.GetProperty(tupleDesc);
      return prop.GetValue();
    }

    /// <summary>
    /// Returns a rendered tuple that represents the supplied element, if there is one among those
    /// listed by the handle. If not, returns null.
    /// </summary>
    /// <param name="element">The element</param>
    /// <returns>a rendered tuple, or null</returns>
    public object RenderElement(IElement element)
    {
      return HandleAdapter.GetRenderedTupleForElement(element);
    }
    #endregion Auxiliary methods

    #region IStaticContext

    /// <summary>
    /// Returns the type system
    /// </summary>
    protected abstract IEcoTypeSystem GetTypeSystem();

    /// <summary>
    /// Returns the OCL type service
    /// </summary>
    protected abstract IOclTypeService GetOclTypeService();

    /// <summary>
    /// Returns the OCL type service for persistent storage
    /// </summary>
    protected abstract IOclPsTypeService GetOclPsTypeService();

    /// <summary>
    /// Returns the action language type service
    /// </summary>
    protected abstract IActionLanguageTypeService GetActionLanguageTypeService();

    /// <summary>
    /// Returns the static type of the handled element
    /// </summary>
    protected abstract IClassifier GetStaticUmlType();

    /// <summary>
    /// The TypeSystem from where we can retrieve all types
    /// </summary>
    IEcoTypeSystem IStaticContext.TypeSystem
    {
      // The IStaticContext members delegate to the abstract getters, so each subclass decides
      // where types and services come from.
      get { return this.GetTypeSystem(); }
    }

    /// <summary>
    /// The service for retriving information about the OCL types
    /// </summary>
    IOclTypeService IStaticContext.OclTypeService
    {
      get { return this.GetOclTypeService(); }
    }

    /// <summary>
    /// The service for retriving information about persistent storage OCL types.
    /// </summary>
    IOclPsTypeService IStaticContext.OclPsTypeService
    {
      get { return this.GetOclPsTypeService(); }
    }

    /// <summary>
    /// The service for retriving information about the action language types
    /// </summary>
    IActionLanguageTypeService IStaticContext.ActionLanguageTypeService
    {
      get { return GetActionLanguageTypeService(); }
    }

    IExternalVariableList IStaticContext.VariableList
    {
      // OCL expressions see the effective variables, which a subclass can widen by overriding
      // EffectiveVariables.
      get { return EffectiveVariables(); }
    }

    /// <summary>
    /// Returns the user defined type of the handled element as an UmlType (if set)
    /// </summary>
    [Browsable(false)]
    public Eco.UmlRt.IClassifier StaticUmlType
    {
      get { return GetStaticUmlType(); }
    }

    /// <summary>
    /// Notifies all handles (mainly for editing purposes) that the static context or type has
    /// changed. should be called centrally from a subclass.
    /// </summary>
    protected virtual void StaticContextChanged()
    {
      // Static-context subscribers are told first. Then the columns are rebuilt against the new
      // type. An element-changed notification follows only while the handle is effectively
      // enabled.
      m_StaticContextChangedPublisher.Send(this, System.EventArgs.Empty);
      SetupProperties();
      if (this.EffectiveEnabled)
        ElementChanged();
    }

    /// <summary>
    /// Retrieve an instance of the specified service
    /// </summary>
    /// <param name="serviceType">The type of the service we want to retrieve</param>
    /// <returns>an instance of the requested service</returns>
    protected abstract object GetEcoService(Type serviceType);

    /// <summary>
    /// Retrieve an instance of the specified service
    /// </summary>
    /// <typeparam name="TService">The type of service to retrieve</typeparam>
    /// <param name="key">The service key</param>
    /// <returns>an instance of the requested service.</returns>
    protected abstract TService GetEcoService<TService>(object key) where TService : class;

    /// <summary>
    /// Register an eco service provider implementation
    /// </summary>
    /// <typeparam name="TService">The type of service</typeparam>
    /// <param name="service">The service implementation to register</param>
    public abstract void RegisterEcoService<TService>(TService service)
        where TService : class;
    /// <summary>
    /// Register an eco service provider implementation
    /// </summary>
    /// <typeparam name="TService">The type of service</typeparam>
    /// <param name="key">the service key to register the service with</param>
    /// <param name="service">The service implementation to register</param>
    public abstract void RegisterEcoService<TService>(object key, TService service)
        where TService : class;

    object IEcoServiceProvider.GetEcoService(Type serviceType)
    {
      return GetEcoService(serviceType);
    }

    /// <summary>
    /// Retrieve an instance of the specified service
    /// </summary>
    /// <typeparam name="TService">The type of service to retrieve</typeparam>
    /// <returns>an instance of the requested service.</returns>
    public TService GetEcoService<TService>()
        where TService : class
    {
        // This returns null, not an exception, when the service is missing or has another type.
        return GetEcoService(typeof(TService)) as TService;
    }

    /// <summary>
    /// Retrieve an instance of the specified service
    /// </summary>
    /// <typeparam name="TService">The type of service to retrieve</typeparam>
    /// <param name="key">The service key</param>
    /// <returns>an instance of the requested service.</returns>
    TService IEcoServiceProvider.GetEcoService<TService>(object key)
    {
        return GetEcoService<TService>(key);
    }

    /// <summary>
    /// Subscribes to changes of the static context of the handle.
    /// </summary>
    /// <param name="subscriber">The subscriber to register</param>
    public void SubscribeToStaticContext(ISubscriber subscriber)
    {
      m_StaticContextChangedPublisher.AddSubscription(subscriber);
    }

    #endregion IStaticContext

    #region ISubscribableElementProvider

    /// <summary>
    /// Ensure that internal element reference is up to date
    /// </summary>
    protected virtual void EnsureInternalElement()
    {
    }

    /// <summary>
    /// Returns the instance of the element that this handle designates. The instance is not nessecarrily of
    /// the type stated in StaticUmlType, which is milit reather than mandatory. Note that repeated
    /// calls of this function may return different object if the element instance has been replaced in
    /// the Repository.
    /// </summary>
    [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public IElement Element
    {
      get
      {
        // A disabled handle always reports a null element, whatever InternalElement holds.
        // Subclasses refresh the reference through EnsureInternalElement before it is read.
        if (EffectiveEnabled)
        {
          EnsureInternalElement();
          return InternalElement;
        }
        else
          return null;
      }
    }

    /// <summary>
    /// Reads the current value of the Element
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    /// <returns></returns>
    public TValue GetElementValue<TValue>()
    {
      // This reads Element with no null check, so calling it on a disabled handle has no element
      // to read from.
      return Element.GetValue<TValue>();
    }

    /// <summary>
    /// Subscibtion function that enables a client's subcription of changes to the element (not changes within the element)
    /// </summary>
    /// <param name="subscriber">The subscriber to notify</param>
    public void SubscribeToElement(Eco.Subscription.ISubscriber subscriber)
    {
      m_ElementChangedPublisher.AddSubscription(subscriber);
    }
    #endregion ISubscribableElementProvider
    #region Binding functions

    /// <summary>
    /// Ensure all handle lists are made current synchronously for the current thread
    /// </summary>
    public static void EnsureAllBindingLists()
    {
      DisplayQueue.DisplayAll();
    }

    /// <summary>
    /// Ensure binding list is up to date. Normally, not needed - for internal purposes mainly
    /// </summary>
    public void EnsureBindingList()
    {
      HandleAdapter.EnsureCurrent();
    }
    #endregion Binding functions
    #region Misc Auxiliary functions

    /// <summary>
    /// Should be called by a subclass when the state of any aspect of the exposed element list has changed,
    /// without an event necessarily having taken place in the Repository.
    /// </summary>
    protected void ElementChanged()
    {
      m_ElementChangedPublisher.Send(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Auxiliary function for merging variable lists as used by handles for finding variable defintions
    /// </summary>
    /// <param name="list1">first list (if null, this list is ignored)</param>
    /// <param name="list2">second list (if null, this list is ignored)</param>
    /// <returns>list of externalVariables</returns>
    protected IExternalVariableList MergeVariables(IExternalVariableList list1, IExternalVariableList list2)
    {
        // If either list is null, the other list is returned as it is, not a copy, so both null
        // gives null. Otherwise a new list holds the entries of list1 followed by those of list2.
        if (list1 == null)
            return list2;
        else if (list2 == null)
            return list1;
        else
        {
            // This needs an IVariableFactoryService from the handle's services whenever both lists
            // are present.
            IVariableFactoryService variableFactory = GetEcoService(typeof(IVariableFactoryService)) as IVariableFactoryService;
            IModifiableVariableList aList = variableFactory.CreateVariableList();
            foreach (IExternalVariable variable in list1)
                aList.Add(variable);
            foreach (IExternalVariable variable in list2)
                aList.Add(variable);
            return aList;
        }
    }

    /// <summary>
    /// Returns the variables currently effective, default is the Variables property.
    /// </summary>
    /// <returns></returns>
    protected virtual IExternalVariableList EffectiveVariables()
    {
      return Variables == null ? null : Variables.OclVariableCollection;
    }

    /// <summary>
    /// Throws an exception if the element does not conform to the static type of the handle
    /// </summary>
    protected void CheckType()
    {
      // The check is skipped when there is no element or no static type. A null static type
      // accepts any element.
      if (Element != null && GetStaticUmlType() != null && !Element.UmlType.IsA(GetStaticUmlType()))
        throw new EcoException(HandlesStringRes.sTypeMismatchInHandle(Element.UmlType.Name, GetStaticUmlType().Name));
    }

    /// <summary>
    /// The element held by the handle. Setting an element that does not conform to the
    /// static type of the handle raises an exception.
    /// </summary>
    protected IElement InternalElement
    {
      get { return m_InternalElement; }
      set
      {
        // The same conformance rule is applied on assignment, so a non-conforming element is never
        // stored. Null is always accepted.
        if (value != null && GetStaticUmlType() != null && !value.UmlType.IsA(GetStaticUmlType()))
          throw new EcoException(HandlesStringRes.sStaticTypeNotMatching(value.UmlType.Name, GetStaticUmlType().Name));
        m_InternalElement = value;
      }
    }
    #endregion Misc Auxiliary functions
    #region Widget creation support


    /// <summary>
    /// Controls whether the handle is connected to an element or not - needed at initialization
    /// to be able to create a new element handle on the fly.
    /// </summary>
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryPresentation")]
    [LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyEnabled")]
    [DefaultValue(true)]
    public bool Enabled
    {
      get { return m_Enabled; }
      set
      {
        // Only a real change notifies. The effective-enabled subscribers are told first, and then
        // the subscription to the handles this one depends on is renewed.
        if (Enabled != value)
        {
          m_Enabled = value;
          EffectiveEnabledChanged();
          UpdateActiveSubscription();
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    [System.Obsolete("Replaced by EffectiveEnabled")]
    public bool Active
    {
      get { return EffectiveEnabled; }
    }

    /// <summary>
    /// Renews the subscription to the enabled state of the handles this handle depends on
    /// </summary>
    protected void UpdateActiveSubscription()
    {
      // The old relay is always deactivated before it is replaced, so a stale adapter cannot fire
      // twice. When the handle is disabled, no new relay is created, so upstream changes stop
      // reaching it.
      if (m_ActiveChangedAdapter != null)
        m_ActiveChangedAdapter.Deactivate();
      if (Enabled)
      {
        m_ActiveChangedAdapter = new ActiveChangedAdapter(this);
        SubscribeToDownstreamActive(m_ActiveChangedAdapter);
      }
    }

    /// <summary>
    /// Replaced by EffectiveEnabled in linked handles, set to false when a parent element is 
    /// null-localized (null row) - can be overridden if used by subclass
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public abstract bool EffectiveEnabled
    {
      get;
    }

    /// <summary>
    /// Stub for Active subscrition, to be overridden in subclass (for proper hierarchical
    /// subscription)
    /// </summary>
    /// <param name="subscriber"></param>
    protected abstract void SubscribeToDownstreamActive(ISubscriber subscriber);


    /// <summary>
    /// Stub for estimating whether the set of variables used by the handle uses any variable in
    /// the argument collection.
    /// </summary>
    /// <param name="variables">the set of variables to check</param>
    /// <returns>true if some variable are used, false otherwise</returns>
    public abstract bool UsesVariables(IOclVariables variables);

    /// <summary>
    /// Called to notify subscribers of changes related to the effective enabled state.
    /// </summary>
    protected virtual void EffectiveEnabledChanged()
    {
      m_ActiveChangedPublisher.Send(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Subscibtion function that enables a client's subcription of record switch
    /// events
    /// </summary>
    /// <param name="subscriber">The subscriber to notify</param>
    public void SubscribeToEffectiveEnabled(ISubscriber subscriber)
    {
      m_ActiveChangedPublisher.AddSubscription(subscriber);
    }

    /// <summary>
    /// Subscibtion function that enables a client's subcription of record switch
    /// events
    /// </summary>
    /// <param name="subscriber">The subscriber to notify</param>
    [System.Obsolete("Replaced by SubscribeToEffectiveEnabled")]
    public void SubscribeToActive(ISubscriber subscriber)
    {
      SubscribeToEffectiveEnabled(subscriber);
    }

    /// <summary>
    /// Subscriber class that is used for relaying Handle deactivation to descendents
    /// in the grid
    /// </summary>
    private sealed class ActiveChangedAdapter : SubscriberAdapterBase
    {
      /// <summary>
      /// Constructs adaptor subscirber with subscriber as 'actual subscriber'
      /// </summary>
      /// <param name="subscriber">the actual subscriber of the adaptor</param>
      public ActiveChangedAdapter(object subscriber)
        : base(subscriber)
      {
      }

      // internal currency notification
      protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
      {
        // A downstream enabled change is relayed as this handle's own EffectiveEnabledChanged, so
        // the change spreads through chains of handles.
        if (actualSubscriber == null) throw new ArgumentNullException("actualSubscriber");
        (actualSubscriber as ElementHandle).EffectiveEnabledChanged();
      }

    }

    private bool m_Enabled = true;
    private readonly Publisher m_ElementChangedPublisher = new Publisher();
    private readonly Publisher m_StaticContextChangedPublisher = new Publisher();
    private readonly Publisher m_ActiveChangedPublisher = new Publisher();

    #endregion Widget creation support
    #region User-defined variables

    private class VariablesChangedAdapter : SubscriberAdapterBase
    {
      protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
      {
        // Any change in the variable collection is treated as a static context change, which
        // rebuilds the columns.
        if (actualSubscriber == null) throw new ArgumentNullException("actualSubscriber");
        ((ElementHandle)actualSubscriber).StaticContextChanged();
      }

      public VariablesChangedAdapter(object subscriber)
        : base(subscriber)
      {
      }
    }

    /// <summary>
    /// Specially defined user variables that are passed to all OCL expressions evaluated by the
    /// handle. They have lowest priority of all variables defined.
    /// </summary>
    [LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryOCL")]
    [LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyVariables")]
    [System.ComponentModel.DefaultValue(null)]
    [Browsable(true)]
    public OclVariables Variables
    {
      get { return m_Variables; }
      set
      {
        if (value != Variables)
        {
          // Variables that link back to this handle are refused, because they would make the
          // static context depend on itself.
          if (value != null && value.LinksToHandle(this))
            throw new EcoException(HandlesStringRes.sCircularReference);
          // The new value is stored before StaticContextChanged, so the rebuild sees the new
          // variables. The old subscription is only dropped after that.
          m_Variables = value;
          StaticContextChanged();
          if (m_VariablesChangedAdapter != null)
            m_VariablesChangedAdapter.Deactivate();
          // A fresh adapter is made even when value is null, but it is subscribed only when there
          // is a collection to watch.
          m_VariablesChangedAdapter = new VariablesChangedAdapter(this);
          if (value != null)
            value.OclVariableCollection.Subscribe(m_VariablesChangedAdapter);
        }
      }
    }
    #endregion User-defined variables
    #region Explicit IList implementation

    IEnumerator IEnumerable.GetEnumerator()
    {
      // Each explicit collection member forwards to the adapter's list, so using the handle as a
      // list creates the adapter.
      return GetList().GetEnumerator();
    }

    bool ICollection.IsSynchronized
    {
      get { return GetList().IsSynchronized; }
    }

    int ICollection.Count
    {
      get { return GetList().Count; }
    }

    void ICollection.CopyTo(Array array, int index)
    {
      GetList().CopyTo(array, index);
    }

    object ICollection.SyncRoot
    {
      get { return GetList().SyncRoot; }
    }

    bool IList.IsReadOnly
    {
      get { return GetList().IsReadOnly; }
    }

    object IList.this[int index]
    {
      get { return GetList()[index]; }
      set { GetList()[index] = value; }
    }

    void IList.RemoveAt(int index)
    {
      GetList().RemoveAt(index);
    }

    void IList.Insert(int index, object value)
    {
      GetList().Insert(index, value);
    }

    void IList.Remove(object value)
    {
      GetList().Remove(value);
    }

    bool IList.Contains(object value)
    {
      return GetList().Contains(value);
    }

    void IList.Clear()
    {
      GetList().Clear();
    }

    int IList.IndexOf(object value)
    {
        return GetList().IndexOf(value);
    }

    int IList.Add(object value)
    {
      return GetList().Add(value);
    }

    bool IList.IsFixedSize
    {
      get { return GetList().IsFixedSize; }
    }
    #endregion Explicit IList implementation
    #region Initiaization of components

    private bool m_IsInitializing;
    /// <summary>
    /// True if initialization is in progress, false if initialization is complete.
    /// </summary>
    protected bool IsInitializing
    {
      get { return m_IsInitializing; }
      private set { m_IsInitializing = value; }
    }

    /// <summary>
    /// Sets up properties when initialization is complete
    /// </summary>
    protected void DoEndInit()
    {
      SetupProperties();
    }


    void ISupportInitialize.BeginInit()
    {
      IsInitializing = true;
    }

    void ISupportInitialize.EndInit()
    {
      IsInitializing = false;
      // The flag is cleared first, because SetupProperties does nothing while IsInitializing is
      // true.
      DoEndInit();
    }

    event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
    {
      // This assumes the adapter's list implements INotifyCollectionChanged. Handlers are attached
      // to the list that exists at the time of subscribing.
      add { (GetList() as INotifyCollectionChanged).CollectionChanged += value; }
      remove { (GetList() as INotifyCollectionChanged).CollectionChanged -= value; }
    }
    #endregion
  }
}
