/*
 * A WPF user control that shows one Eco view model as a window managed by a
 * WECPOFWindowEnvironment. The constructor connects the view model control to the Eco space and
 * registers the window with the environment. It then subscribes to action and double-click events,
 * fills context menus through the environment's MenuHandling, and wires search buttons when a
 * class is used for seeker columns. SetRoot either assigns the root object or, after SetReport,
 * builds a report. Closing always goes through the environment's WindowIsClosing, including after
 * the OK and Cancel buttons shown by EnterModalState.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Interfaces;
using Eco.Services;
using Eco.Handles;
using Eco.ViewModel.Runtime;
using Eco.Actions.Runtime;


namespace WECPOFLogic
{
	/// <summary>
	/// Interaction logic for WECPOFWin.xaml
	/// </summary>
	public partial class WECPOFWin : UserControl
	{
		/// <summary>
		/// Set only by the parameterized constructor; the parameterless constructor leaves it null.
		/// </summary>
		WECPOFWindowEnvironment _winEnv;
		/// <summary>
		/// This and _oldseekvalues are passed by ref to SearchLogic.ExecuteSearch, so whatever it
		/// stores persists between search clicks.
		/// </summary>
		int _searchbatch;
		List<object> _oldseekvalues;
		/// <summary>
		/// Set by SetReport; when true, SetRoot builds a report instead of assigning the root
		/// directly.
		/// </summary>
		bool _isReport = false;
		ReportViewer _ReportViewer;
		string _reportName;

		public WECPOFWin()
		{
			InitializeComponent();
		}

		bool _isSeeker;
		public bool IsSeeker
		{
			get { return _isSeeker; }
			internal set { _isSeeker = value; }
		}

		string _viewModelName;

		public string ViewModelName
		{
			get
			{
				return _viewModelName;
			}

			internal set
			{
				_viewModelName = value;
			}
		}

		public WECPOFWin(EcoSpace es, string viewModelName, WECPOFWindowEnvironment env)
			: this()
		{
			this._winEnv = env;

			ViewModelName = viewModelName;

			// Hides the modal OK/Cancel row by default; EnterModalState shows it again with Auto
			// height.
			ModalButtonsStackPanel.Visibility = System.Windows.Visibility.Collapsed;
			ContentGrid.RowDefinitions[1].Height = new GridLength(0);

			this.ViewModelUC.OnColumnUIApplyStyle += ViewModelUC_OnColumnUIApplyStyle;

			this.ViewModelUC.EcoSpaceType = es.GetType();
			this.ViewModelUC.SetEcoSpace(es);

			env.AddWindow(this);

			this.ViewModelUC.ViewModelName = ViewModelName;

			if (ViewModelUC.ViewModel != null)
			{
				// Starts with a typed null reference of the root class, so the control has a root
				// of the right type before SetRoot supplies a real object.
				ViewModelUC.RootObject = EcoServiceHelper.GetVariableFactoryService(es).CreateTypedNullReference(ViewModelUC.ViewModel.RootViewModelClass.IClass as IClass);
				this.ViewModelUC.ViewModel.OnViewModelActionExecute += new System.EventHandler<OnViewModelActionExecuteEventArgs>(ViewModel_OnViewModelActionExecute);
				this.ViewModelUC.ViewModel.OnViewModelActionPopulate += new EventHandler<OnViewModelActionPopulateEventArgs>(ViewModel_OnViewModelActionPopulate);
			}

			this.ViewModelUC.OnDoubleClickInGrids += ViewModelUC_OnDoubleClickInGrids;

			if (_winEnv.MenuHandling != null && ViewModelUC.ViewModel != null)
				_winEnv.MenuHandling.ContextMenuPopulateBasedOnViewModelClass(ViewModelUC.ViewModel.RootViewModelClass, this, RootObjectMenu.ContextMenu);
			if (ViewModelUC.ViewModel != null)
			{
				// Any class using seeker columns marks the window as a seeker. Grid classes get
				// their grid's context menu filled, or null is passed when no "grid" artifact
				// exists.
				foreach (ViewModelClass viewmodelclass in this.ViewModelUC.ViewModel.AllViewModelClasses.Values)
				{
					if (viewmodelclass.UsedForSeekerColumns)
					{
						IsSeeker = true;
					}
					if (viewmodelclass.DisplayAsGrid && _winEnv.MenuHandling != null)
					{
						if (viewmodelclass.RootColumn.SpawnedArtifacts.ContainsKey("grid"))
						{
							Control grid = viewmodelclass.RootColumn.SpawnedArtifacts["grid"] as Control;
							if (grid != null && grid.ContextMenu != null)
								_winEnv.MenuHandling.ContextMenuPopulateBasedOnViewModelClass(viewmodelclass, this, grid.ContextMenu);
						}
						else
							_winEnv.MenuHandling.ContextMenuPopulateBasedOnViewModelClass(viewmodelclass, this, null);
					}
				}
			}

			UpdateHeaderText();
			if (IsSeeker)
				InitSeeker();

			// Measuring with unbounded size gives the content's natural size, which becomes the
			// minimum, so the window cannot be shrunk below it.
			this.Measure(new Size(Double.MaxValue, Double.MaxValue));
			this.MinHeight = this.DesiredSize.Height;
			this.MinWidth = this.DesiredSize.Width;

		}

		private void ViewModelUC_OnDoubleClickInGrids(object sender, OnDoubleClickInGridsArgs e)
		{
			// Without MenuHandling the event is left unhandled, so the grid's default double-click
			// behaviour applies.
			if (e.Element != null && e.ViewModelClass != null && _winEnv.MenuHandling != null)
			{
				_winEnv.MenuHandling.ExecuteFirstEnabledActionOnClassThatBringsUpViewModel(e.Element.UmlType, e.ViewModelClass);
				e.Handled = true;
			}
		}

		void ViewModel_OnViewModelActionExecute(object sender, OnViewModelActionExecuteEventArgs e)
		{
			// Columns without an abstract action use the standard implementation. Otherwise
			// standard handling is suppressed and the action runs on the current object, but only
			// if the class has FunctionToFindCurrent.
			AbstractActionRuntime act = e.ViewModelColumn.GetAbstractAction();

			if (act == null)
			{
				e.ContinueWithStandardImplementation = true;
				return;
			}

			e.ContinueWithStandardImplementation = false;

			if (e.ViewModelColumn.ViewModelClass.FunctionToFindCurrent != null)
				MenuHandling.ExecuteAction(e.ViewModelColumn.ViewModelClass.FunctionToFindCurrent(e.ViewModelColumn.ViewModelClass) as IEcoObject,
					act, GetEcoSpace(), e.ViewModelColumn.ViewModel, _winEnv);
		}

		void ViewModelUC_OnColumnUIApplyStyle(object sender, OnColumnUIApplyStyleArgs e)
		{
		}

		public EcoSpace GetEcoSpace()
		{
			return this.ViewModelUC.EcoSpace;
		}

		private void InitSeeker()
		{
			foreach (ViewModelColumn column in this.ViewModelUC.ViewModel.RootViewModelClass.Columns)
			{
				// Action columns with an empty expression are treated as search buttons and run
				// the seeker search on click.
				if (column.IsAction && (String.IsNullOrEmpty(column.Expression)))
				{
					Button btn = column.SpawnedArtifacts["control"] as Button;
					if (btn != null)
						btn.Click += this.Search_Click;
				}
			}
		}


		private void Search_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Any exception from the search is shown in a message box instead of propagating
				// out of the click handler.
				SearchLogic.ExecuteSearch(this.GetEcoSpace(), this.ViewModelUC.ViewModel, ref _searchbatch, ref _oldseekvalues);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message, "Search failed", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private void ViewModel_OnViewModelActionPopulate(object sender, OnViewModelActionPopulateEventArgs e)
		{
			// Keeps existing menu items and skips the auto-form action, so items added by
			// MenuHandling are not replaced.
			e.ClearOldItems = false;
			e.AddAutoFormAction = false;
		}

		public void SetRoot(IEcoObject viewmodelroot)
		{
			if (_isReport)
				PerformReport(viewmodelroot);
			else
				ViewModelUC.RootObject = viewmodelroot;

			UpdateHeaderText();
		}

		public IEcoObject GetRoot()
		{
			return ViewModelUC.RootObject;
		}

		private void UpdateHeaderText()
		{
			HeaderTextBox.Text = ViewModelUC.ViewModelName;
			// Appends the object's default string only when it differs from ToString of the
			// underlying object, e.g. "Orders" becomes "Orders : 42".
			if (ViewModelUC.RootObject != null
				&& ViewModelUC.RootObject.AsIObject().AsObject != null
				&& ViewModelUC.RootObject.AsIObject().DefaultStringRepresentation != ViewModelUC.RootObject.AsIObject().AsObject.ToString()
				)
				HeaderTextBox.Text += " : " + ViewModelUC.RootObject.AsIObject().DefaultStringRepresentation;
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		public void Close()
		{
			// Does not remove the control itself; the environment decides how the window is
			// closed.
			_winEnv.WindowIsClosing(this);
		}

		ActionInfoToUseOnOk _actionExecuteOnOk = null;

		public ActionInfoToUseOnOk ActionExecuteOnOk
		{
			get { return _actionExecuteOnOk; }
			private set { _actionExecuteOnOk = value; }
		}

		internal void EnterModalState(ActionInfoToUseOnOk actionExecuteOnOk)
		{
			this.ContentGrid.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Auto);
			this.ModalButtonsStackPanel.Visibility = System.Windows.Visibility.Visible;
			this.ActionExecuteOnOk = actionExecuteOnOk;
		}

		private void Button_Ok_Click(object sender, RoutedEventArgs e)
		{
			if (_winEnv != null)
			{
				try
				{
					// A failing OK action is reported in a message box, and the window closes
					// either way.
					_winEnv.ExecuteModalOkAction(this, this.ActionExecuteOnOk);
				}
				catch (Exception exc)
				{
					MessageBox.Show("Problem with ExecuteModalOkAction " + exc.Message);
				}
				this.Close();
			}
		}

		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void RootObjectMenu_Click(object sender, RoutedEventArgs e)
		{
			// Opens the context menu on a normal click, anchored to the button.
			this.RootObjectMenu.ContextMenu.StaysOpen = true;
			RootObjectMenu.ContextMenu.PlacementTarget = RootObjectMenu;
			RootObjectMenu.ContextMenu.IsOpen = true;
		}

		public bool IsReport
		{
			get
			{
				return _isReport;
			}
		}

		internal void PerformReport(IEcoObject obj)
		{
			// Needs an object and a set Eco space. Each call creates a new ReportViewer and adds
			// it to the content grid.
			if (obj != null && this.ViewModelUC.EcoSpace != null && this.ViewModelUC.EcoSpaceType != null)
			{
				this._ReportViewer = new ReportViewer();
				this._ReportViewer.PerformReport(obj, ViewModelUC.EcoSpaceType, ViewModelUC.EcoSpace, this._reportName, this._winEnv.CurrentStyleDict);
				ViewModelUC.RootObject = obj;
				this.ContentGrid.Children.Add(this._ReportViewer);
			}
		}
		internal void SetReport(string nameofreport)
		{
			// Hides the view model UI; the report itself is built later, when SetRoot calls
			// PerformReport.
			this.ViewModelUC.Visibility = Visibility.Collapsed;
			this._isReport = true;
			this._reportName = nameofreport;
		}
	}
}
