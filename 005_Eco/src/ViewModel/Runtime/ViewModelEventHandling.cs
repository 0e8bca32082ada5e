/*
 * Connects the view model to its UI through events: action execution, menu population and closing,
 * per-column UI override and styling, and read-only and visible updates. Each raiser builds an
 * args object with defaults, calls any subscribers, and reads back the flags they may have
 * changed. When nobody subscribes, the defaults are used. Helpers here also register read-only and
 * visible callbacks, link validations to columns and to the validation handle, read effective
 * expressions from the root handle, and parse splitter positions.
 */
using System;
using Eco.ViewModel.Runtime;
using Eco.Services;
using Eco.ObjectRepresentation;

namespace Eco.ViewModel.Runtime
{
	public partial class ViewModel
	{
		#region Events
		#region Action Execute
		public event EventHandler<OnViewModelActionExecuteEventArgs> OnViewModelActionExecute;
		/// <summary>
		/// Runs the first action column whose name matches in the named class; an unknown class or
		/// action name throws.
		/// </summary>
		public void ExecuteAction(string ViewModelClassName, string ActionName)
		{
			if (AllViewModelClasses.ContainsKey(ViewModelClassName))
			{
				foreach (ViewModelColumn vmc in AllViewModelClasses[ViewModelClassName].Columns)
				{
					if (vmc.IsAction && vmc.Name == ActionName)
					{
						OnExecute(vmc);
						return;
					}
				}
			}
			throw new Exception("Could not find action " + ViewModelClassName + "." + ActionName);
		}
        /// <summary>
        /// A handler can cancel the default by setting ContinueWithStandardImplementation to false.
        /// Later exceptions propagate to the caller, so a failing action is reported.
        /// </summary>
        internal void OnExecute(ViewModelColumn viewModelColumn)
        {
            if (OnViewModelActionExecute != null)
            {
                OnViewModelActionExecuteEventArgs fa = new OnViewModelActionExecuteEventArgs();
                fa.ContinueWithStandardImplementation = true;
                fa.ViewModelColumn = viewModelColumn;
                OnViewModelActionExecute(this, fa);
                if (!fa.ContinueWithStandardImplementation)
                    return;
            }
			// Runs the column's own expression, or the abstract action's execute expression when
			// there is one. An empty expression, no EcoSpace or no action language service ends
			// the call without error.
			string uexp = viewModelColumn.Expression;
			if (viewModelColumn.GetAbstractAction() != null)
				uexp = viewModelColumn.GetAbstractAction().ExecuteExpression;
			if (uexp == "")
				return;
            if (_RootHandle.EcoSpace == null)
                return;
            IActionLanguageService als = _RootHandle.EcoSpace.GetEcoService<IActionLanguageService>();
            if (als == null)
                return;
            // The object acted on comes from the owning class's FunctionToFindCurrent when that is
            // set. If it yields nothing and the class has an IClass, a typed null reference of
            // that class is used.
            IElement current = null;
			if (viewModelColumn.OwningDisplayClass.FunctionToFindCurrent != null)
			{
				current = viewModelColumn.OwningDisplayClass.FunctionToFindCurrent(viewModelColumn.OwningDisplayClass);
			}
			if (current == null && viewModelColumn.OwningDisplayClass.IClass is Eco.UmlRt.IClass)
				current = EcoServiceHelper.GetVariableFactoryService(_RootHandle.EcoSpace).CreateTypedNullReference(viewModelColumn.OwningDisplayClass.IClass as Eco.UmlRt.IClass);
			// The expression is evaluated with the view model's OCL variables, so it can refer to
			// them by name.
			als.Evaluate(current, uexp, OclVariables().OclVariableCollection);
		}
		#endregion
		#region Action Populate
		public event EventHandler<OnViewModelActionPopulateEventArgs> OnViewModelActionPopulate;
		/// <summary>
		/// Overload that discards the clearOldItems result.
		/// </summary>
		public void PopulateActions(object untypedMenuToFill, ViewModelClass viewModelClassToPerformActionOn, out bool addAutoFormAction)
		{
			bool clearOldItems;
			PopulateActions(untypedMenuToFill, viewModelClassToPerformActionOn, out addAutoFormAction, out clearOldItems);
		}
		/// <summary>
		/// Both flags default to true and take whatever values a subscriber leaves in the args; the
		/// menu object is passed through untyped.
		/// </summary>
		public void PopulateActions(object untypedMenuToFill, ViewModelClass viewModelClassToPerformActionOn, out bool addAutoFormAction, out bool clearOldItems)
		{
			addAutoFormAction = true;
			clearOldItems = true;
			if (OnViewModelActionPopulate != null)
			{
				OnViewModelActionPopulateEventArgs fa = new OnViewModelActionPopulateEventArgs();
				fa.UntypedMenuToFill = untypedMenuToFill;
				fa.ViewModelClassToPerformActionOn = viewModelClassToPerformActionOn;
				OnViewModelActionPopulate(this, fa);
				addAutoFormAction = fa.AddAutoFormAction;
				clearOldItems = fa.ClearOldItems;
			}
		}
		#endregion
		#region Action Closed
		public event EventHandler<OnViewModelActionClosedEventArgs> OnViewModelActionClosed;
		public void ActionsClosed(ViewModelClass viewModelClassToPerformActionOn)
		{
			if (OnViewModelActionClosed != null)
			{
				OnViewModelActionClosedEventArgs fa = new OnViewModelActionClosedEventArgs();
				fa.ViewModelClassToPerformActionOn = viewModelClassToPerformActionOn;
				OnViewModelActionClosed(this, fa);
			}
		}
		#endregion
		#endregion
		#region OnColumnUI

		public event EventHandler<OnColumnUIOverrideArgs> OnColumnUIOverride;
		/// <summary>
		/// Returns true, meaning use the default UI, unless a subscriber sets ContinueWithDefault
		/// to false.
		/// </summary>
		public bool CheckColumnOverride(ViewModelColumn vc, ViewModelUIComponentType viewModelUIComponentType)
		{
			if (OnColumnUIOverride != null)
			{
				OnColumnUIOverrideArgs ca = new OnColumnUIOverrideArgs();
				ca.ViewModel = this;
				ca.ViewModelColumn = vc;
				ca.ViewModelUIComponentType = viewModelUIComponentType;
				ca.ContinueWithDefault = true;
				OnColumnUIOverride(this, ca);
				return ca.ContinueWithDefault;
			}
			return true;
		}

		#endregion

		#region OnColumnApplyStyle

		public event EventHandler<OnColumnUIApplyStyleArgs> OnColumnUIApplyStyle;
		/// <summary>
		/// Lets subscribers style a column's UI component; no result is read back.
		/// </summary>
		internal void HandleApplyStyle(ViewModelColumn vc, ViewModelUIComponentType viewModelUIComponentType)
		{
			if (OnColumnUIApplyStyle != null)
			{
				OnColumnUIApplyStyleArgs caas = new OnColumnUIApplyStyleArgs();
				caas.ViewModel = this;
				caas.ViewModelColumn = vc;
				caas.ViewModelUIComponentType = viewModelUIComponentType;
				OnColumnUIApplyStyle(this, caas);
			}
		}

		#endregion

        #region ColumnReadOnlyAndVisbleUpdateEvent

        public event EventHandler<ColumnReadOnlyAndVisbleUpdateEventArgs> ColumnReadOnlyAndVisbleUpdateEvent;

        /// <summary>
        /// Raised by NotifyOnIdle after each callback, with the same column and flags the callback
        /// received.
        /// </summary>
        private void SendColumnReadOnlyAndVisbleUpdateEvent(ViewModelColumn viewModelColumn, object p, bool aRO, bool aVI)
        {
            if (ColumnReadOnlyAndVisbleUpdateEvent != null)
            {
                ColumnReadOnlyAndVisbleUpdateEventArgs ca = new ColumnReadOnlyAndVisbleUpdateEventArgs();
                ca.ViewModelColumn = viewModelColumn;
                ca.UIGridColumn = p;
                ca.ReadOnly = aRO;
                ca.Visible = aVI;
                ColumnReadOnlyAndVisbleUpdateEvent(this, ca);
            }
        }

        #endregion

		/// <summary>
		/// Registrations accumulate in a list, so every entry, including repeats for one column, is
		/// called on each idle pass.
		/// </summary>
		public void UpdateReadOnlyAndVisibleChangeAction(ViewModelColumn vc, object col, Action<ViewModelColumn, object, bool, bool> theAction)
		{
			_readOnlyAndVisibleActionList.Add(new ReadOnlyAndVisibleAction { Vc = vc, Col = col, TheAction = theAction});
		}

		/// <summary>
		/// Matches a class's handle or its currency handle by reference; returns the first match,
		/// or null.
		/// </summary>
		public ViewModelClass FindViewModelClassFromHandle(object handle)
		{
			foreach(ViewModelClass vmc in AllViewModelClasses.Values)
			{
				if (vmc.Handle == handle || vmc.CurrencyHandle == handle)
					return vmc;
			}
			return null;
		}

        /// <summary>
        /// Offers the column to every validation, which decides whether to hook itself to it.
        /// </summary>
        internal void ColumnAndRuleConnections(ViewModelColumn vmc)
        {
            foreach (ViewModelValidation vval in ViewModelValidations.Values)
            {
                vval.CheckAndHookUpColumn(vmc);
            }
        }

		/// <summary>
		/// Adds one validation handle column per validation, with the validation's name and
		/// expression.
		/// </summary>
		internal void PopulateValidationHandle()
		{
			Eco.Handles.OclColumn ocol;
			foreach (ViewModelValidation vval in ViewModelValidations.Values)
			{
                ocol = new Eco.Handles.OclColumn();
                ocol.Expression = vval.Expression;
                ocol.Name = vval.Name;
                ValidationHandle.Columns.Add(ocol);
			}

		}

		/// <summary>
		/// Reads the expression stored on the root handle column named for this view model column;
		/// that column name must exist in RootHandle.Columns.
		/// </summary>
		public string GetEffectiveReadOnlyExpression(ViewModelColumn vcol)
		{
			return RootHandle.Columns[vcol.NameOfReadOnlyColumnInRootHandle()].Expression;
		}
		public string GetEffectiveVisibleExpression(ViewModelColumn vcol)
		{
			return RootHandle.Columns[vcol.NameOfVisibleColumnInRootHandle()].Expression;
		}
		/// <summary>
		/// Text that is not a whole number is ignored, and a position already present is not added
		/// twice: "120" adds 120 once, "abc" adds nothing.
		/// </summary>
		internal void AddSplitterPosColumn(string p)
		{
            int pos;
            if (int.TryParse(p, out pos))
            {
                if (!_splitterPosColumns.Contains(pos))
                    _splitterPosColumns.Add(pos);
            }
		}

		/// <summary>
		/// Same parsing and duplicate rule as AddSplitterPosColumn, applied to row positions.
		/// </summary>
		internal void AddSplitterPosRow(string p)
        {
            int pos;
            if (int.TryParse(p, out pos))
            {
                if (!_splitterPosRows.Contains(pos))
                    _splitterPosRows.Add(pos);
            }
		}
	}
}
