/*
 * Describes one column of a view-model class: its OCL expression, layout coordinates and spans,
 * read-only, visible and enable expressions, pick-list links and the validations that reference
 * it. The owning class given at construction supplies the view model and EcoSpace, and the
 * EcoSpace's type selects the action runtime in which an action column looks up its action by
 * AbstractActionIdRef. Helper methods build derived names from the class and column names and
 * decide whether the column gets a display position.
 */
using System.Collections.Generic;
using System;
using Eco.Actions.Runtime;
using Eco.Handles;
using Eco.UmlRt;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
    public class ViewModelColumn:ViewModelElement
    {
        ViewModelClass _vc;

        internal ViewModelColumn(ViewModelClass vc)
        {
            _vc = vc;
        }
        public ViewModel ViewModel
        {
          get { return OwningDisplayClass.ViewModel; }
        }
        public string Identity { get; set; }

        string _erroroninit = "";
        public string ErrorOnInit
        {
            get { return _erroroninit; }
            set { _erroroninit = value; }
        }
        public string StyleRef { get; set; }
        public string StyleRefExpression { get; set; }
        public bool ContentOverride { get; set; }
        /// <summary>
        /// Yields the bound action's enable expression only when the column is an action, has no
        /// read-only expression of its own, the action resolves and its enable expression is
        /// non-empty; every other case gives an empty string.
        /// </summary>
        public string IfSetColumnIsActionAndThisIsTheEnableExpression
        {
            get
            {
                if (IsAction && String.IsNullOrEmpty(ExpressionForReadOnly) && GetAbstractAction() != null)
                {
                    AbstractActionRuntime ar = GetAbstractAction();
                    if (!String.IsNullOrEmpty(ar.EnableExpression)) return ar.EnableExpression;
                }
                return "";
            }
        }
        public int PresentationStringColSpan { get; set; }
        public bool IsStatic { get; set; }
        public string ExpressionForReadOnly { get; set; }
        public string ExpressionForVisible { get; set; }
        public string Name { get; set; }
        public int ColSpan { get; set; }
        public string Expression { get; set; }
        public bool IsAction { get; set; }

        /// <summary>
        /// Returns the CLR type behind ExpressionResultType, passing a Nullable&lt;T&gt; through
        /// StripNullable first; null when no result type is known.
        /// </summary>
        public System.Type GetNonNullableResultType()
        {
            if (ExpressionResultType == null) return null;
            else
            {
                Type elemtype = ExpressionResultType.ObjectType;
                if (elemtype != null)
                    if (elemtype.IsGenericType)
                        if (elemtype.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                        {
                            elemtype = Eco.Support.TypeSupport.StripNullable(elemtype);
                        }
                return elemtype;
            }
        }

        /// <summary>
        /// Only double, int and decimal count; float, long or a null type return false.
        /// </summary>
        public bool IsNumericType()
        {
            Type numberType = GetNonNullableResultType();
            if (numberType == typeof(double)) return true;
            if (numberType == typeof(int)) return true;
            if (numberType == typeof(decimal)) return true;
            return false;
        }

        public string AbstractActionIdRef { get; set; }

        /// <summary>
        /// Looks the action up by identity in the actions runtime registered for the EcoSpace's
        /// type; a missing runtime or a null or empty id gives null.
        /// </summary>
        public AbstractActionRuntime GetAbstractAction()
        {
            if (ViewModelDefinitionsInApplication.GetActionsRuntime(SafeGetEcoType()) != null && AbstractActionIdRef != null && AbstractActionIdRef != "")
                return ViewModelDefinitionsInApplication.GetActionsRuntime(SafeGetEcoType()).AllActionsByIdentity[AbstractActionIdRef];
            else
                return null;
        }

        /// <summary>
        /// Null when the view model has no EcoSpace, so callers get null instead of an exception.
        /// </summary>
        Type SafeGetEcoType()
        {
            Type result = null;
            if (ViewModel.EcoSpace != null) result = ViewModel.EcoSpace.GetType();
            return result;
        }

        internal void OnExecute()
        {
            ViewModelClass.ViewModel.OnExecute(this);
        }
        public bool HasDefaultName { get; set; }
        string _PresentationString = "";
        public string PresentationString { get { return _PresentationString; } set { _PresentationString = value; } }
        public int RowSpan { get; set; }
        public int XPos { get; set; }
        public int YPos { get; set; }

        /// <summary>
        /// Rules apply in order: a negative coordinate, an init error or pick-list use excludes the
        /// column; in a class shown as a grid only columns whose DetailAssociation is itself shown
        /// as a grid qualify; otherwise a nested class with no RootColumn, other than the root
        /// class, is excluded.
        /// </summary>
        public bool HasDisplayPosition()
        {
            if (XPos < 0 || YPos < 0) return false;
            if (ErrorOnInit != "") return false;
            if (ColumnUsedForPickList) return false;

            if (OwningDisplayClass.DisplayAsGrid)
            {
                if (DetailAssociation != null && DetailAssociation.DisplayAsGrid) return true;
                else return false;
            }
            else if (OwningDisplayClass.RootColumn == null && OwningDisplayClass != ViewModel.RootViewModelClass) return false;
            return true;
        }

        /// <summary>
        /// For class "Person" and column "Age" this gives "Person_Age_ReadOnly"; the two sibling
        /// methods differ only in the suffix.
        /// </summary>
        public string NameOfReadOnlyColumnInRootHandle()
        {
            return this.ViewModelClass.Name + "_" + Name + "_ReadOnly";
        }
        public string NameOfEnabledColumnInRootHandle()
        {
            return this.ViewModelClass.Name + "_" + Name + "_Enabled";
        }
        public string NameOfVisibleColumnInRootHandle()
        {
            return this.ViewModelClass.Name + "_" + Name + "_Visible";
        }

        public string GetSuggestedNameForSpawnedControl()
        {
            return OwningDisplayClass.Name + "_" + Name + "_control";
        }

        public string GetSuggestedNameForSpawnedLabel()
        {
            return OwningDisplayClass.Name + "_" + Name + "_label";
        }

        /// <summary>
        /// A detail column is named after the associated class alone, e.g. "Orders_grid"; otherwise
        /// class and column names are combined.
        /// </summary>
        public string GetSuggestedNameForSpawnedGrid()
        {
            if (DetailAssociation != null) return DetailAssociation.Name + "_grid";
            else return OwningDisplayClass.Name + "_" + Name + "_grid";
        }

        public ViewModelClass DetailAssociation { get; set; }
        public ViewModelColumn ColumnForPickList { get; set; }
        public ViewModelColumn PickListForColumn { get; set; }
        public int SuggestedTabOrder { get; internal set; }
        internal string ColumnForPickListName;

        /// <summary>
        /// Both this and ViewModelClass return the class passed to the constructor.
        /// </summary>
        public ViewModelClass OwningDisplayClass
        {
          get { return _vc; }
        }
        public ViewModelClass ViewModelClass
        {
          get { return _vc; }
        }
        public bool ColumnUsedForPickList { get; set; }

        Dictionary<string,object> _SpawnedArtifacts = new Dictionary<string,object>();
        public Dictionary<string, object> SpawnedArtifacts
        {
          get { return _SpawnedArtifacts; }
        }

        public IClassifier ExpressionResultType { get; internal set; }
        public bool ExpressionResultIsImmutable { get; internal set; }
        public IStructuralFeature ModelInfo { get; internal set; }

        public bool AllowNull { get; internal set; }
        public int ColSpanWhenInGrid { get; set; }
        public NullRowMode NullRowMode { get; set; }

        Dictionary<string,ViewModelValidation> _ViewModelValidations = new Dictionary<string,ViewModelValidation>();

        /// <summary>
        /// Keyed by validation name; Dictionary.Add throws if a validation with the same name is
        /// hooked up twice.
        /// </summary>
        internal void HookUpThisValidation(ViewModelValidation viewModelValidation)
        {
            _ViewModelValidations.Add(viewModelValidation.Name, viewModelValidation);
        }
        public Dictionary<string, ViewModelValidation> ViewModelValidations
        {
          get { return _ViewModelValidations; }
        }

        public bool IsCollection { get; internal set; }
        bool _ensureSpanChacedTypeSet = false;
        internal bool EnsureSpanChacedTypeSet
        {
          get { return _ensureSpanChacedTypeSet; }
        }

        IClassifier _ensureSpanCachedType;
        internal void SetEnsureSpanCachedType(IClassifier iClassifier)
        {
            _ensureSpanCachedType = iClassifier;
        }

        internal IClassifier GetEnsureSpanCachedType()
        {
            return _ensureSpanCachedType;
        }
    }
}
