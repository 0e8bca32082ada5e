/*
 * Holds the runtime state behind a UI view model. That state is a root ReferenceHandle bound to an
 * EcoSpace, a validation ExpressionHandle rooted on it, the view model classes keyed by name, and
 * the OCL variables that classes and columns evaluate against. Setting the EcoSpace or the root
 * element rebuilds or refreshes those variables, then EnsureSpanFetch walks the columns
 * recursively. A change on the root handle queues this instance once on the DisplayQueue, and
 * NotifyOnIdle later feeds rendered read-only and visible flags to registered callbacks. Without
 * an EcoSpace, GetIExternalVariableList builds design-time variables from the type system service
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// A ViewModel provides metainformation for a UI which i.e. has a Grid to show object properties
    /// Such information includes hints for how properties should be shown and hints to give the reasons for allowing or not allowing to do certain things.
    /// It should as such never be able to set any hard rules, but only allow or not allow and give the reason it is not possible to do.
    /// It is furthermore strictly used by UI, having no understanding of semantics.
    /// There is no connection between a ViewModel and another ViewModel.
    /// UI is responsible for connecting two ViewModel by understanding the semantics of their proposed usages.
    /// </summary>
    public partial class ViewModel: ViewModelElement, INotifyOnIdle
	{
		#region Constants
		/// <summary>
		/// Name of the extra OCL variable added when any view model class is used for seeker
		/// columns; it is typed as the collection type of the root class.
		/// </summary>
		public const string vSeekerResult = "vSeekerResult";
		#endregion
		#region Fields
		/// <summary>
		/// Each entry becomes one OCL variable in OclVariables and one design-time variable in
		/// GetIExternalVariableList; an entry whose creation throws is left out.
		/// </summary>
		internal List<ViewModelVariable> _ViewModelVariables;
		/// <summary>
		/// Keyed by validation name; PopulateValidationHandle adds one validation handle column per
		/// entry.
		/// </summary>
		internal Dictionary<string, ViewModelValidation> _ViewModelValidations;
		private ITypeSystemService _tss;
		internal IViewUICreator _viewUICreator;
		private Type _EcoSpaceType;
		private string _EcoSpaceTypeName;
		private Dictionary<string, object> _SpawnedDataComponents = new Dictionary<string,object>();
		/// <summary>
		/// Lazily built by OclVariables() and set back to null when the EcoSpace changes, so the
		/// next call rebuilds it against the new space.
		/// </summary>
		internal OclVariables _OclVariables;
		/// <summary>
		/// Design-time variable list, built on first use by GetIExternalVariableList while no
		/// EcoSpace is attached and reused afterwards.
		/// </summary>
		private IModifiableVariableList _designtimevars;
		/// <summary>
		/// True while this instance waits in the DisplayQueue, so repeated list changes enqueue it
		/// only once until NotifyOnIdle clears it.
		/// </summary>
		private bool _pendingNotify = false;
		/// <summary>
		/// RootViewModelClass is whichever value this dictionary enumerates first.
		/// </summary>
		internal Dictionary<string, ViewModelClass> _AllViewModelClasses;
		/// <summary>
		/// Holds the root object; its EcoSpace is the view model's EcoSpace, and its columns carry
		/// the per-column read-only and visible expressions that are looked up by name.
		/// </summary>
		internal ReferenceHandle _RootHandle;
		/// <summary>
		/// Evaluates validation expressions with the root handle as root and with the root handle's
		/// variables available.
		/// </summary>
		private ExpressionHandle _ValidationHandle;

		/// <summary>
		/// Filled by UpdateReadOnlyAndVisibleChangeAction; every entry is invoked on each
		/// NotifyOnIdle pass.
		/// </summary>
		List<ReadOnlyAndVisibleAction> _readOnlyAndVisibleActionList = new List<ReadOnlyAndVisibleAction>();

		/// <summary>
		/// One registered callback: the view model column, the UI column object it was registered
		/// with, and the action that receives the read-only and visible flags.
		/// </summary>
		internal class ReadOnlyAndVisibleAction
		{
			internal ViewModelColumn Vc;
			internal Object Col;
			internal Action<ViewModelColumn, object, bool, bool> TheAction;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Passes no type or name; the other constructor derives both from the EcoSpace when one is
		/// given.
		/// </summary>
		internal ViewModel(EcoSpace EcoSpace, ITypeSystemService tss, IViewUICreator viewUICreator)
			: this(null, null, EcoSpace, tss, viewUICreator)
		{ }
		/// <summary>
		/// A non-null EcoSpace overrides the given type, and a known type overrides the given name,
		/// so the given name is used only when both space and type are null. The root handle skips
		/// default properties. The validation handle adds root variables but no default nestings or
		/// properties. Grid cells start at width 50 and height 20.
		/// </summary>
		internal ViewModel(string EcoSpaceTypeName, Type EcoSpaceType, EcoSpace EcoSpace, ITypeSystemService tss, IViewUICreator viewUICreator)
		{
			if (EcoSpace != null)
				EcoSpaceType = EcoSpace.GetType();
			_EcoSpaceType = EcoSpaceType;
			if (_EcoSpaceType != null)
				EcoSpaceTypeName = _EcoSpaceType.Name;
			_EcoSpaceTypeName = EcoSpaceTypeName;
			_AllViewModelClasses = new Dictionary<string, ViewModelClass>();
			_RootHandle = new ReferenceHandle();
			_RootHandle.EcoSpace = EcoSpace;
			_RootHandle.EcoSpaceType = EcoSpaceType;
			_RootHandle.AddDefaultProperties = false;
			_ValidationHandle = new ExpressionHandle();
			_ValidationHandle.RootHandle = _RootHandle;
			_ValidationHandle.AddRootVariables = true;
			_ValidationHandle.AddDefaultNestings = false;
			_ValidationHandle.AddDefaultProperties = false;
			_ViewModelVariables = new List<ViewModelVariable>();
			_ViewModelValidations = new Dictionary<string, ViewModelValidation>();
			_tss = tss;
			_viewUICreator = viewUICreator;
			ColWidth = 50;
			RowHeight = 20;
		}

		#endregion
		#region Properties

		/* =============== EcoSpace stuff ==================== */
		public EcoSpace EcoSpace
		{
			get
			{
				return _RootHandle.EcoSpace;
			}
			// Acts only on an actual change. The cached variables are dropped before the root
			// handle is rebound, so OclVariables() rebuilds them with handles on the new space.
			// The rebuilt variables then go to the root handle and to every class handle.
			// EnsureSpanFetch runs even for null, where it returns at once.
			set
			{
				if (value != _RootHandle.EcoSpace)
				{
					_OclVariables = null;
					_RootHandle.EcoSpace = value;
					if (value != null)
					{
						_RootHandle.Variables = OclVariables();
						foreach (ViewModelClass vmc in
							AllViewModelClasses.Values)
						{
							if (vmc.Handle != null)
								vmc.Handle.Variables = OclVariables();
						}
					}
					EnsureSpanFetch();
				}
			}
		}
		/// <summary>
		/// Ensures that the fetch of referenced objects from the root object is done, recursively for all needed columns. Call after the root object only is put in the EcoSpace.
		/// </summary>
		public void EnsureSpanFetch()
		{
			// Nothing can be fetched without a space, a root class or that class's type.
			if (EcoSpace == null || RootViewModelClass == null || RootViewModelClass.IClass == null)
				return;
			IOclService ocl = EcoServiceHelper.GetOclService(EcoSpace);
			IExternalVariableList evl = GetIExternalVariableList();
			IElement elem = null;
			// With no root object, a typed null reference of the root class still lets column
			// expressions be typed and evaluated.
			if (RootObject != null)
				elem = RootObject.AsIObject();
			else
				elem = EcoServiceHelper.GetVariableFactoryService(EcoSpace).CreateTypedNullReference(RootViewModelClass.IClass as IClass);
			// Only the root class's columns are walked here; detail classes are reached through
			// each column's DetailAssociation.
			foreach (ViewModelColumn vmc in RootViewModelClass.Columns)
			{
				EnsureSpanFetchSingleColumn(ocl, elem, elem, vmc, evl);
			}
		}
		/// <summary>
		/// Evaluates one column against elem, then recurses into the detail association's columns
		/// with that result as the new elem. rootelem is passed unchanged, so read-only and visible
		/// expressions are always evaluated against the root.
		/// </summary>
		private void EnsureSpanFetchSingleColumn(IOclService ocl, IElement rootelem, IElement elem, ViewModelColumn vmc, IExternalVariableList vars)
		{
			IElement vcelem = null;
			// Action columns and columns of seeker classes produce no value and so never recurse,
			// but their read-only and visible expressions are still evaluated below.
			if (!vmc.IsAction)
			{
				if (!vmc.ViewModelClass.UsedForSeekerColumns)
				{
					IClassifier vccachedtype = null;
					// The expression type is computed once per column and cached; a null cached
					// type means the expression could not be typed against elem's type.
					if (!vmc.EnsureSpanChacedTypeSet)
						vmc.SetEnsureSpanCachedType(ocl.ExpressionType(vmc.Expression, elem.UmlType, false, vars));
					vccachedtype = vmc.GetEnsureSpanCachedType();
					if (vccachedtype != null)
						vcelem = ocl.Evaluate(elem, vmc.Expression, vars);
					else
					{
						// For an untyped collection column, elem is treated as an object list and
						// the expression is evaluated per member. Every object-list result is
						// merged into one variable created from the first result's type.
						if (vmc.ExpressionResultType != null && vmc.ExpressionResultType.ClassifierType == Eco.UmlRt.ClassifierType.Collection)
						{
							foreach (IObjectInstance VMOI in elem as IObjectList)
							{
								IElement res = ocl.Evaluate(VMOI, vmc.Expression, vars);
								if (vcelem == null)
									vcelem = EcoServiceHelper.GetVariableFactoryService(EcoSpace).CreateVariable(res.UmlType);
								if ((vcelem as IObjectList) != null && (res as IObjectList) != null)
								{
									foreach (IElement VCOI in res as IObjectList)
										(vcelem as IObjectList).Add(VCOI as IObject);
								}
							}
						}
					}
				}
			}
			// The results are discarded; these calls are made only for the evaluation itself.
			ocl.Evaluate(rootelem, vmc.ExpressionForReadOnly, vars);
			ocl.Evaluate(rootelem, vmc.ExpressionForVisible, vars);
			// Recursion stops when there is no detail association or no value was produced.
			if (vmc.DetailAssociation != null && vcelem != null)
			{
				foreach (ViewModelColumn detailvmc in vmc.DetailAssociation.Columns)
				{
					EnsureSpanFetchSingleColumn(ocl, rootelem, vcelem, detailvmc, vars);
				}
			}
		}
		public Dictionary<string, object> SpawnedDataComponents
		{
			get { return _SpawnedDataComponents; }
		}
		/// <summary>
		/// Built once and cached. In order, it adds one variable per ViewModelVariable, then one
		/// per non-seeker class named by NameOfCurrentVariable, then one vSeekerResult variable if
		/// any class is a seeker class. Each entry has its own try, so a failing entry is left out
		/// without stopping the rest.
		/// </summary>
		public OclVariables OclVariables()
        {
			if (_OclVariables == null)
			{
				_OclVariables = new OclVariables();
				OclVariable ov;
				VariableHandle vh;
				foreach (ViewModelVariable vmv in ViewModelVariables)
				{
                    try
                    {
                        ov = new OclVariable();
                        ov.VariableName = vmv.Name;
                        vh = new VariableHandle();
                        AssignEcoSpace(vh);
                        vh.StaticValueTypeName = vmv.TypeName;
                        vh.InitialValues = vmv.InitialValue;
                        ov.ElementHandle = vh;
                        _OclVariables.OclVariableCollection.Add(ov);
                    }
                    catch
                    { }
				}
                bool HasDataSeekerColumnsForRoot = false;
                // Services come from EcoServiceProvider: the attached EcoSpace, or the static
                // services when there is none.
                IVariableFactoryService vfs = EcoServiceProvider.GetEcoService<IVariableFactoryService>();
				foreach (ViewModelClass vmc in AllViewModelClasses.Values)
				{
                    try
                    {
                        // A seeker class gets no variable of its own; it only causes the shared
                        // vSeekerResult variable to be added.
                        if (vmc.UsedForSeekerColumns)
                        {
                            HasDataSeekerColumnsForRoot = true;
                            continue;
                        }
                        ov = new OclVariable();
                        ov.VariableName = vmc.NameOfCurrentVariable();
                        vh = new VariableHandle();
                        vh.EcoSpace = _RootHandle.EcoSpace;
                        vh.EcoSpaceType = _RootHandle.EcoSpaceType;
                        if (vh.EcoSpaceType == null)
                            vh.EcoSpaceTypeName = _RootHandle.EcoSpaceTypeName;
                        AssignEcoSpace(vh);
                        IClassifier icl = vmc.GetDerivedType(EcoServiceProvider);
                        // A class type starts as a typed null reference and any other classifier
                        // as a null constant. The value is only set when a space is attached;
                        // otherwise the handle keeps just the type name.
                        if (icl != null)
                        {
                            vh.StaticValueTypeName = icl.Name;
                            IElement res;
                            if (icl is IClass)
                                res = vfs.CreateTypedNullReference(icl as IClass);
                            else
                                res = vfs.CreateConstant(icl, null);
                            if (vh.EcoSpace != null)
                                vh.SetElementValue<IElement>(res);
                        }
                        ov.ElementHandle = vh;
                        _OclVariables.OclVariableCollection.Add(ov);
                    }
                    catch
                    { }
				}
                if (HasDataSeekerColumnsForRoot)
                {
                    try
                    {
                        ov = new OclVariable();
                        ov.VariableName = ViewModel.vSeekerResult;
                        vh = new VariableHandle();
                        AssignEcoSpace(vh);
                        IClassifier icl = null;
                        // Without a root class type, vSeekerResult is added with neither a type
                        // name nor a value.
                        if (RootViewModelClass != null
                            && RootViewModelClass.IClass != null)
                            icl = RootViewModelClass.IClass.CollectionType;
                        if (icl != null)
                        {
                            vh.StaticValueTypeName = icl.Name;
                            IElement res = vfs.CreateConstant(icl, null);
                            if (vh.EcoSpace != null)
                                vh.SetElementValue<IElement>(res);
                        }
                        ov.ElementHandle = vh;
                        _OclVariables.OclVariableCollection.Add(ov);
                    }
                    catch
                    { }
                }
			}
			return _OclVariables;
		}
		/// <summary>
		/// Copies the root handle's space and type name onto the variable handle. With no space, it
		/// uses the type known from construction, or else keeps the root handle's type name. With a
		/// space, it takes the space's runtime type.
		/// </summary>
		private void AssignEcoSpace(VariableHandle vh)
		{
			vh.EcoSpace = _RootHandle.EcoSpace;
			vh.EcoSpaceTypeName = _RootHandle.EcoSpaceTypeName;
			if (vh.EcoSpace == null)
			{
				if (_EcoSpaceType != null)
					vh.EcoSpaceType = _EcoSpaceType;
				else
					vh.EcoSpaceTypeName = _RootHandle.EcoSpaceTypeName;
			}
			else
			{
				vh.EcoSpaceType = vh.EcoSpace.GetType();
			}
		}
		public List<ViewModelVariable> ViewModelVariables
		{
			get { return _ViewModelVariables; }
		}

		public Dictionary<string, ViewModelValidation> ViewModelValidations
		{
			get { return _ViewModelValidations; }
		}

		/* =============== Service Stuff ==================== */
		public IEcoServiceProvider EcoServiceProvider
		{
			get
			{
				// An attached EcoSpace serves as the service provider; otherwise the type system
				// service's static services are used.
				if (RootHandle != null && RootHandle.EcoSpace != null)
					return RootHandle.EcoSpace;
				else
					return _tss.StaticEcoServices;
			}
		}

        /// <summary>
        /// With an EcoSpace, returns the live OCL variable collection. Otherwise, with a type
        /// system service, it returns typed but valueless variables, added in the same order as in
        /// OclVariables. With neither, it returns null.
        /// </summary>
        public IExternalVariableList GetIExternalVariableList()
        {
            if (_RootHandle.EcoSpace != null)
                return OclVariables().OclVariableCollection;
            else if (_tss != null)
            {
                // Built on first use and reused afterwards.
                if (_designtimevars == null)
                {
                    IVariableFactoryService vfs = _tss.StaticEcoServices.GetEcoService<IVariableFactoryService>();
                    _designtimevars = vfs.CreateVariableList();
                    foreach (ViewModelVariable vmv in ViewModelVariables)
                    {
                        try
                        {
                            _designtimevars.Add(vmv.Name, vfs.CreateVariable(vmv.TypeName));
                        }
                        catch
                        { }
                    }
                    bool HasDataSeekerColumnsForRoot = false;
                    foreach (ViewModelClass vmc in AllViewModelClasses.Values)
                    {
                        if (vmc.UsedForSeekerColumns)
                        {
                            HasDataSeekerColumnsForRoot = true;
                        }
                        else
                        {
                            try
                            {
                                // A class with an IClass is typed by that class's name; otherwise
                                // its derived type is used, and a class with neither is left out.
                                if (vmc.IClass != null)
                                    _designtimevars.Add(vmc.NameOfCurrentVariable(), vfs.CreateVariable(vmc.IClass.Name));
                                else
                                {
                                    IClassifier icl = vmc.GetDerivedType(_tss.StaticEcoServices);
                                    if (icl != null)
                                        _designtimevars.Add(vmc.NameOfCurrentVariable(), vfs.CreateVariable(icl));
                                }
                            }
                            catch
                            { }
                        }
                    }
                    if (HasDataSeekerColumnsForRoot)
                    {
                        try
                        {
                            if (RootViewModelClass != null
                                && RootViewModelClass.IClass != null)
                                _designtimevars.Add(ViewModel.vSeekerResult, vfs.CreateVariable(RootViewModelClass.IClass.CollectionType));
                        }
                        catch
                        { }
                    }
                }
                return _designtimevars;
            }
            return null;
        }

		public Dictionary<string, ViewModelClass> AllViewModelClasses { get { return _AllViewModelClasses; } }

        /// <summary>
        /// The first class in the dictionary is taken as the root; null when there are no classes.
        /// </summary>
        public ViewModelClass RootViewModelClass 
		{ 
			get 
			{ 
				if (_AllViewModelClasses.Count>0)
					return _AllViewModelClasses.Values.First(); 
				else
					return null;
			} 
		}
		public ReferenceHandle RootHandle
		{
			get { return _RootHandle; }
		}

		public ExpressionHandle ValidationHandle
		{
			get { return _ValidationHandle; }
		}
		#endregion
		#region Methods
		/// <summary>
		/// A null object becomes a typed null reference of the root class, so the handle and the
		/// root class variable always hold an element of the root type. The root handle and its
		/// variable are set before EnsureSpanFetch walks the columns, and change notification is
		/// hooked last.
		/// </summary>
		public void SetElement(IEcoObject obj)
		{
			if (obj == null)
				obj = EcoServiceHelper.GetVariableFactoryService(_RootHandle.EcoSpace).CreateTypedNullReference(RootViewModelClass.IClass as IClass);
			IObjectInstance elem = null;
			if (obj != null)
				elem = obj.AsIObject();
			_RootHandle.SetElement(elem);
			// Keeps the root class's current variable in step with the root handle, so expressions
			// using that variable see the new object.
			OclVariable ov = OclVariableFromName(RootViewModelClass.NameOfCurrentVariable());
			if (ov != null)
				(ov.ElementHandle as VariableHandle).SetElementValue<IObjectInstance>(elem);
			EnsureSpanFetch();
			InitializeReadOnlyAndVisibleNotfication();
		}

		/// <summary>
		/// Removing before adding keeps a single subscription however often SetElement runs.
		/// </summary>
		private void InitializeReadOnlyAndVisibleNotfication()
		{
			((System.Collections.Specialized.INotifyCollectionChanged)_RootHandle).CollectionChanged -= ViewModel_ListChanged;
			((System.Collections.Specialized.INotifyCollectionChanged)_RootHandle).CollectionChanged += ViewModel_ListChanged;
		}

		/// <summary>
		/// Defers the read-only and visible refresh to idle time; the flag prevents duplicate queue
		/// entries between idle passes.
		/// </summary>
		void ViewModel_ListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (!_pendingNotify)
			{
				DisplayQueue.Add(this);
				_pendingNotify = true;
			}
		}
        
		#region INotifyOnIdle Members

		/// <summary>
		/// The pending flag is cleared first, so changes made during the callbacks queue a new
		/// pass. Without a root element every column gets read-only and visible set to true.
		/// Otherwise the flags are read from row 0 of the root handle's read-only and visible
		/// columns, and an immutable expression result forces read-only. A throwing callback skips
		/// only that entry's update event.
		/// </summary>
		public void NotifyOnIdle()
		{
			_pendingNotify = false;
			bool readOnly, visible;
			foreach (ReadOnlyAndVisibleAction ra in _readOnlyAndVisibleActionList)
			{
				readOnly = true;
				visible = true;
				if (RootHandle.Element != null)
				{
					readOnly = (bool)RootHandle.GetRenderedValue(0, ra.Vc.NameOfReadOnlyColumnInRootHandle());
					readOnly = readOnly || ra.Vc.ExpressionResultIsImmutable;
					visible = (bool)RootHandle.GetRenderedValue(0, ra.Vc.NameOfVisibleColumnInRootHandle());
				}
				try
				{
					ra.TheAction(ra.Vc, ra.Col, readOnly, visible);
					SendColumnReadOnlyAndVisbleUpdateEvent(ra.Vc, ra.Col, readOnly, visible);
				}
				catch
				{ }
			}
		}

		#endregion

		TabOrder _TabOrder;
		public TabOrder TabOrder
		{ get { return _TabOrder; } set { _TabOrder = value; } }
		int _ColCount;
		public int ColCount
		{ get { return _ColCount; } set { _ColCount = value; } }
		int _RowCount;
		public int RowCount
		{ get { return _RowCount; } set { _RowCount = value; } }
		int _ColWidth;
		public int ColWidth
		{ get { return _ColWidth; } set { _ColWidth = value; } }
		int _RowHeight;
		public int RowHeight
		{ get { return _RowHeight; } set { _RowHeight = value; } }
		string _ExpressionForReadOnly;
		public string ExpressionForReadOnly
		{ get { return _ExpressionForReadOnly; } set { _ExpressionForReadOnly = value; } }
		/// <summary>
		/// An empty or null read-only expression becomes the OCL literal false, so the model is not
		/// read-only by default.
		/// </summary>
		public string ExpressionForReadOnlyEffective
		{
			get
			{ 
				if (string.IsNullOrEmpty(ExpressionForReadOnly))
					return "false"; 
				else  
					return ExpressionForReadOnly; 
			}
		}
		#endregion

        /// <summary>
        /// Hash sets keep splitter positions unique; AddSplitterPosColumn and AddSplitterPosRow
        /// fill them from text.
        /// </summary>
        HashSet<int> _splitterPosColumns = new HashSet<int>();
        HashSet<int> _splitterPosRows = new HashSet<int>();
        public HashSet<int> SplitterPosRows 
        { 
            get { return _splitterPosRows; }
        }
        public HashSet<int> SplitterPosColumns
        { 
            get { return _splitterPosColumns; }
        }

		/// <summary>
		/// Reads the root handle's element as an Eco object, or null; the setter goes through
		/// SetElement, so its null handling applies.
		/// </summary>
		public IEcoObject RootObject
		{
			get 
			{
				if (GetElement() != null)
					return GetElement().AsObject as IEcoObject;
				return null;
			}
			set { SetElement(value); }
		}

		public IElement GetElement()
		{
			return _RootHandle.Element;
		}

		/// <summary>
		/// Exact-name linear search, which also builds the variable cache on first use; returns
		/// null when no variable matches.
		/// </summary>
		public OclVariable OclVariableFromName(String p)
		{
			foreach (OclVariable ov in OclVariables().OclVariableCollection)
			{
				if (ov.VariableName == p)
					return ov;
			}
			return null;
		}

		/// <summary>
		/// Does nothing for an unknown name, a handle that is not a VariableHandle, or a disabled
		/// handle. Null clears a variable that currently holds an object, giving it an empty value
		/// of its static type. That is an untyped empty list for collections, a typed null for
		/// classes and a null constant otherwise. A non-null element is stored only if its type
		/// conforms to the static type.
		/// </summary>
		public void SetOclVariableValueFromName(String p, IElement iElement)
		{
			OclVariable ov = OclVariableFromName(p);
			if (ov != null && ov.ElementHandle is VariableHandle)
			{
				if (!ov.ElementHandle.EffectiveEnabled)
					return;
				// The checks below apply to the element's Element value, not to the argument
				// itself.
				if (iElement != null)
					iElement = iElement.Element;
				if (iElement == null)
				{
					if ((ov.ElementHandle as VariableHandle).Element != null && (ov.ElementHandle as VariableHandle).Element.AsObject != null)
					{
						if ((ov.ElementHandle as VariableHandle).StaticUmlType.ClassifierType == Eco.UmlRt.ClassifierType.Collection)
							iElement = (IElement)EcoServiceHelper.GetVariableFactoryService((ov.ElementHandle as VariableHandle).EcoSpace).CreateUntypedObjectList(false);
						else if ((ov.ElementHandle as VariableHandle).StaticUmlType.ClassifierType == Eco.UmlRt.ClassifierType.Class)
							iElement = EcoServiceHelper.GetVariableFactoryService((ov.ElementHandle as VariableHandle).EcoSpace).CreateTypedNullReference((ov.ElementHandle as VariableHandle).StaticUmlType as IClass);
						else
							iElement = EcoServiceHelper.GetVariableFactoryService((ov.ElementHandle as VariableHandle).EcoSpace).CreateConstant((ov.ElementHandle as VariableHandle).StaticUmlType, null);
						(ov.ElementHandle as VariableHandle).SetElementValue(iElement);
					}
				}
				else
				{
					if (iElement.UmlType.IsA((ov.ElementHandle as VariableHandle).StaticUmlType))
						(ov.ElementHandle as VariableHandle).SetElementValue(iElement);
				}
			}
		}

		/// <summary>
		/// Returns the named variable's current element, or null for an unknown name or a handle
		/// that is not a VariableHandle.
		/// </summary>
		public IElement GetOclVariableValueFromName(String p)
		{
			OclVariable ov = OclVariableFromName(p);
			if (ov != null && ov.ElementHandle is VariableHandle)
			{
				return (ov.ElementHandle as VariableHandle).Element;
			}
			return null;
		}
	}
}
