/*
 * Hosts generated view-model UI inside the layoutGrid loaded from SLViewModel.xaml. Building is
 * lazy: each measure pass either builds a design-time view or calls EnsureViewModel. Changing
 * ViewModelName or EcoSpaceType drops the current view model and invalidates measure, so the next
 * pass rebuilds it. The RootObject dependency property pushes an object, or a typed null, into the
 * view model's root class. Column style requests from the view model are resolved against this
 * control's Resources through key naming conventions. After layout, the grid's rows and columns
 * are frozen to their actual sizes and the last one is stretched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;
using System.ComponentModel;
using Eco.Handles;
using Eco.ObjectRepresentation;
using System.Windows.Data;
using System.Diagnostics;

namespace Eco.ViewModel.Silverlight
{
    public class ViewModelSLUserControl : UserControl
    {
        private bool _ShowGrid;
        /// <summary>
        /// Stops UpdateDesignTimeView from rebuilding on every measure. It is cleared whenever
        /// ViewModelName or EcoSpaceType changes.
        /// </summary>
        private bool _designTimeInitiated;

        /// <summary>
        /// Null until CreateContent succeeds, and reset to null by the ViewModelName and
        /// EcoSpaceType setters. The design-time path never assigns it.
        /// </summary>
        internal Eco.ViewModel.Runtime.ViewModel _ViewModel;
        private ViewModelImplementorSL _viewModelImplementorSL;

        private string _ViewModelName;
        private Type _EcoSpaceType;

        private EcoSpace m_ecoSpace;
        /// <summary>
        /// Last sizes handled by the LayoutUpdated handler, used to skip work when nothing changed.
        /// Both start at 0, so the first non-zero layout is processed.
        /// </summary>
        private double _lastknownActualHeight;
        private double _lastknownActualWidth;

        public event EventHandler<OnColumnUIApplyStyleArgs> OnColumnUIApplyStyle;
        public event EventHandler<OnColumnUIOverrideArgs> OnColumnUIOverride;
        public event EventHandler<OnDoubleClickInGridsArgs> OnDoubleClickInGrids;

        /// <summary>
        /// Assigned by InitializeComponent through FindName. ShowGrid and Clear depend on it being
        /// set.
        /// </summary>
        internal Grid layoutGrid;
        private bool _contentLoaded;

        
        /// <summary>
        /// Changes are routed to RootObjectChanged, which needs an EcoSpace already set on the
        /// control.
        /// </summary>
        public static DependencyProperty RootObjectProperty = DependencyProperty.Register("RootObject", typeof(IEcoObject), typeof(ViewModelSLUserControl),
            new PropertyMetadata(RootObjectChanged));

        /// <summary>
        /// InitializeComponent must run first, so that layoutGrid exists before any property
        /// touches it.
        /// </summary>
        public ViewModelSLUserControl()
        {            
            this.InitializeComponent();
            base.LayoutUpdated += new EventHandler(ViewModelSLUserControl_LayoutUpdated);
        }

        /// <summary>
        /// Measuring is where the view model gets built. The setters call InvalidateMeasure
        /// precisely to reach this point again.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (DesignMode)
                UpdateDesignTimeView();
            else
                EnsureViewModel();

            return base.MeasureOverride(constraint);
        }

        public bool DesignMode
        {
            get { return System.ComponentModel.DesignerProperties.GetIsInDesignMode(this); }
        }

        public bool ShowGrid
        {
            get { return _ShowGrid; }

            set
            {
                if (_ShowGrid != value)
                {
                    _ShowGrid = value;
                    layoutGrid.ShowGridLines = _ShowGrid;
                }
            }
        }

        public Grid LayoutGrid
        {
            get { return this.layoutGrid; }
        }

        bool m_preview = false;
        public bool Preview
        {
            get { return m_preview; }
            set { m_preview = value; }
        }

        private System.Windows.Data.UpdateSourceTrigger _updateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.Default;
        public System.Windows.Data.UpdateSourceTrigger UpdateSourceTrigger
        {
            get { return _updateSourceTrigger; }
            set { _updateSourceTrigger = value; }
        }

        private void UpdateDesignTimeView()
        {
            // Needs both a name and an EcoSpaceType. An EcoSpace instance alone is not enough at
            // design time, and the flag limits this to one attempt per configuration.
            if (!_designTimeInitiated && _ViewModelName != null && _EcoSpaceType != null && _ViewModel == null)
            {
                _designTimeInitiated = true;

                ViewModelRTCreator viewModelRT = ViewModelDefinitionsInApplication.ViewModelInDesignTime(this.ViewModelName, _EcoSpaceType);
                
                if(viewModelRT != null)
                    _viewModelImplementorSL = new ViewModelImplementorSL(this, viewModelRT);

                else
                    this.Clear();
            }
        }

        public void Clear()
        {
            this.layoutGrid.Children.Clear();
        }

        // if ViewModelRT is not defined check for it. 
        // ensure that the viewmodel is created.

        public Eco.ViewModel.Runtime.ViewModel ViewModel
        {
            // Reading this property can itself build the view model, so callers such as the
            // LayoutUpdated handler may trigger creation.
            get
            {
                EnsureViewModel();
                return _ViewModel;
            }
        }

        private void EnsureViewModel()
        {
            // Needs a name plus either an EcoSpace instance or an EcoSpaceType. While _ViewModel
            // stays null, each call tries again.
            if (_ViewModel == null && _ViewModelName != null && (m_ecoSpace != null || EcoSpaceType != null))
                this.CreateContent();
        }

        private void CreateContent()
        {
            // If the definitions for that type are not initiated yet, nothing is built and
            // _ViewModel stays null, so a later measure or ViewModel read retries.
            if (ViewModelDefinitionsInApplication.IsInitiated(GetEcoSpaceType()))
            {
                ViewModelRTCreator viewModelRT = ViewModelDefinitionsInApplication.ViewModelFromName(this.ViewModelName, GetEcoSpaceType());
                
                if(viewModelRT != null)
                {
                    _viewModelImplementorSL = new ViewModelImplementorSL(this, viewModelRT);
                    _ViewModel = _viewModelImplementorSL.ViewModel;
                }
            }
        }

        /// <summary>
        /// An explicit EcoSpaceType wins over the runtime type of the assigned EcoSpace. The method
        /// returns null only when neither is set.
        /// </summary>
        private Type GetEcoSpaceType()
        {
            if (this.EcoSpaceType != null)
                return EcoSpaceType;
            
            else if (this.m_ecoSpace != null)
                return this.m_ecoSpace.GetType();

            return null;
        }

        bool m_readOnly = false;
        public bool ReadOnly
        {
            get { return m_readOnly; }
            set { m_readOnly = value; }
        }

        public string ViewModelName
        {
            get
            {
                return _ViewModelName;
            }
            set
            {
                // Setting the same name again is a no-op. A real change forces a rebuild on the
                // next measure.
                if (_ViewModelName != value)
                {
                    _ViewModelName = value;
                    _ViewModel = null;
                    _designTimeInitiated = false;
                    this.InvalidateMeasure();
                }
            }
        }

        public Type EcoSpaceType
        {
            get
            {
                return _EcoSpaceType;
            }
            set
            {
                if (_EcoSpaceType != value)
                {
                    _EcoSpaceType = value;
                    _ViewModel = null;
                    _designTimeInitiated = false;
                    this.InvalidateMeasure();
                }
            }
        }

        public EcoSpace EcoSpace
        {
            get { return m_ecoSpace; }
        }

        /// <summary>
        /// Does not reset or invalidate anything. An existing view model is moved to the new space.
        /// Otherwise creation waits for the next measure or ViewModel read, which now passes the
        /// EcoSpace check.
        /// </summary>
        public void SetEcoSpace(EcoSpace ecoSpace)
        {
            if (m_ecoSpace != ecoSpace)
            {
                m_ecoSpace = ecoSpace;

                if (_ViewModel != null)
                    _ViewModel.EcoSpace = ecoSpace;
            }
        }

        VMClass m_rootVMClass;
        public VMClass RootVMClass
        {
            get { return m_rootVMClass; }
            internal set { m_rootVMClass = value; }
        }

        public IEcoObject RootObject
        {
            get { return (IEcoObject)GetValue(RootObjectProperty); }

            set { SetValue(RootObjectProperty, value); }
        }

        /// <summary>
        /// A null new value is replaced by a typed null reference of the root view-model class, so
        /// the view model still receives an element of the right class. Any exception in these
        /// steps is written to debug output with the control's Name and is not rethrown.
        /// </summary>
        static void RootObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((d as ViewModelSLUserControl).EcoSpace != null)
            {
                ViewModelSLUserControl sl = d as ViewModelSLUserControl;
                Eco.Handles.EcoSpace ecoSpace = sl.EcoSpace;
                try
                {
                    IEcoObject ecoObject = e.NewValue as IEcoObject;
                    if (ecoObject == null)
                    {
                        if (sl.ViewModel != null && sl.ViewModel.RootViewModelClass != null)
                            ecoObject = Eco.Services.EcoServiceHelper.GetVariableFactoryService(ecoSpace).CreateTypedNullReference(sl.ViewModel.RootViewModelClass.IClass as IClass);
                    }

                    sl.ViewModel.SetElement(ecoObject);
                    sl.RootVMClass.Content = (IElement)ecoObject.AsIObject();
                }
                catch (Exception Ex)
                {
                    System.Diagnostics.Debug.WriteLine("ViewModelSLUserControl " + (d as ViewModelSLUserControl).Name + " " + Ex.Message);
                }
            }
            else
            {
                System.Diagnostics.Debug.WriteLine("ViewModelSLUserControl " + (d as ViewModelSLUserControl).Name + " must have an EcoSpace set");
            }
        }

        /// <summary>
        /// The event is raised only for a non-null element and view-model class, and only when
        /// someone handles OnDoubleClickInGrids.
        /// </summary>
        public void Navigate(IElement element, ViewModelClass vc)
        {
            if (element == null)
                return;

            if (OnDoubleClickInGrids != null)
            {
                if (vc != null)
                {
                    OnDoubleClickInGrids(this, new OnDoubleClickInGridsArgs()
                    {
                        ViewModel = this.ViewModel,
                        Element = element,
                        ViewModelClass = vc
                    });
                }
            }
        }

        /// <summary>
        /// The view model's column events are re-raised from this control, after the styling below
        /// has had its chance.
        /// </summary>
        internal void HookViewModelEvents(Eco.ViewModel.Runtime.ViewModel vm)
        {
            vm.OnColumnUIApplyStyle += new EventHandler<OnColumnUIApplyStyleArgs>(vm_OnColumnUIApplyStyle);
            vm.OnColumnUIOverride += new EventHandler<OnColumnUIOverrideArgs>(vm_OnColumnUIOverride);
        }

        void vm_OnColumnUIOverride(object sender, OnColumnUIOverrideArgs e)
        {
            if (OnColumnUIOverride != null)
                OnColumnUIOverride(this, e);
        }

        /// <summary>
        /// Styles are looked up by key. With StyleRef "Big" and a TextBlock label, the label takes
        /// "Big.TextBlock". A DataGridTextColumn looks for "Big.DataGridTextColumn",
        /// "Big.CellStyle.DataGridTextColumn" and "Big.HeaderStyle.DataGridTextColumn". Each
        /// element styled by a type-specific key is set to null, so the plain "Big" fallback at the
        /// end only touches elements that are still unstyled.
        /// </summary>
        void vm_OnColumnUIApplyStyle(object sender, OnColumnUIApplyStyleArgs e)
        {
            string styleName = e.ViewModelColumn.StyleRef;

            if (styleName == null)
                return;

            FrameworkElement label = null;

            // The label is optional. Without a "label" artifact only the control is styled.
            if (e.ViewModelColumn.SpawnedArtifacts.ContainsKey("label"))
                label = e.ViewModelColumn.SpawnedArtifacts["label"] as FrameworkElement;

            Style style;

            if (label != null)
            {
                style = (this.TryFindResource(styleName + "." + label.GetType().Name)) as Style;
                
                if (style != null)
                {
                    label.Style = style;
                    label = null;
                }
            }

            FrameworkElement editControl = null;
            DataGridColumn gridColumn = null;

            // The "control" artifact is either a FrameworkElement or a DataGridColumn, and it is
            // tried in that order.
            if (e.ViewModelColumn.SpawnedArtifacts.ContainsKey("control"))
            {
                editControl = e.ViewModelColumn.SpawnedArtifacts["control"] as FrameworkElement;

                if (editControl == null)
                    gridColumn = e.ViewModelColumn.SpawnedArtifacts["control"] as DataGridColumn;
            }

            if (editControl != null)
            {
                style = this.TryFindResource(styleName + "." + editControl.GetType().Name) as Style;
                if (style != null)
                {
                    editControl.Style = this.TryFindResource(styleName + "." + editControl.GetType().Name) as Style;

                    // A styled DataGrid also gets three more keys, such as
                    // "Big.RowStyle.DataGrid". A missing key assigns null to that style property.
                    if (editControl is System.Windows.Controls.DataGrid)
                    {
                        (editControl as System.Windows.Controls.DataGrid).ColumnHeaderStyle = this.TryFindResource(e.ViewModelColumn.StyleRef + ".ColumnHeaderStyle." + editControl.GetType().Name) as Style;
                        (editControl as System.Windows.Controls.DataGrid).RowStyle = this.TryFindResource(e.ViewModelColumn.StyleRef + ".RowStyle." + editControl.GetType().Name) as Style;
                        (editControl as System.Windows.Controls.DataGrid).CellStyle = this.TryFindResource(e.ViewModelColumn.StyleRef + ".CellStyle." + editControl.GetType().Name) as Style;
                    }

                    editControl = null;
                }
            }

            if (gridColumn != null)
            {                
                style = this.TryFindResource(styleName + "." + gridColumn.GetType().Name) as Style;
                Style cellStyle = this.TryFindResource(styleName + ".CellStyle." + gridColumn.GetType().Name) as Style;
                Style headerStyle = this.TryFindResource(styleName + ".HeaderStyle." + gridColumn.GetType().Name) as Style;

                if (headerStyle != null)
                {
                    gridColumn.HeaderStyle = headerStyle;
                }

                if (cellStyle != null)
                {
                    gridColumn.CellStyle = cellStyle;
                }

                if (style != null)
                {
                    // The type-specific column style fills the cell or header slot only if no
                    // explicit style for that slot was found and its TargetType fits that slot.
                    if (cellStyle == null && typeof(DataGridCell).IsAssignableFrom(style.TargetType))
                    {
                        gridColumn.CellStyle = style;
                    }

                    if (headerStyle == null && typeof(System.Windows.Controls.Primitives.DataGridColumnHeader).IsAssignableFrom(style.TargetType))
                        gridColumn.HeaderStyle = style;
                }
                
                // The column counts as handled if any style was found, or if it already carries a
                // cell or header style. A found style whose TargetType fits neither slot also
                // counts.
                if(style != null || gridColumn.CellStyle != null || gridColumn.HeaderStyle != null)
                    gridColumn = null;
            }

            // Fallback under the bare StyleRef key. It is applied only where its TargetType
            // matches.
            Style retStyle = this.TryFindResource(styleName) as Style;

            // Without a usable bare-key style, the request is passed on to OnColumnUIApplyStyle
            // handlers instead.
            if (retStyle != null && retStyle.TargetType != null)
            {
                if (label != null && retStyle.TargetType.IsAssignableFrom(label.GetType()))
                    label.Style = retStyle;

                if (editControl != null && retStyle.TargetType.IsAssignableFrom(editControl.GetType()))
                    editControl.Style = retStyle;

                if(gridColumn != null && typeof(System.Windows.Controls.Primitives.DataGridColumnHeader).IsAssignableFrom(retStyle.TargetType))
                {
                    gridColumn.HeaderStyle = retStyle;
                }

                if (gridColumn != null && typeof(DataGridCell).IsAssignableFrom(retStyle.TargetType))
                {
                    gridColumn.CellStyle = retStyle;
                }
            }
            else if (OnColumnUIApplyStyle != null)
                OnColumnUIApplyStyle(this, e);
        }

        /// <summary>
        /// Looks only in this control's own Resources, not in ancestors or the application. Any
        /// exception is swallowed and null is returned, so callers treat a null result as "no such
        /// style".
        /// </summary>
        public object TryFindResource(string p)
        {
            try
            {
                return this.Resources[p];
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Fixes every column except the last to its current actual width, then makes the last one
        /// the larger of ColWidth and the remaining width. For example, with width 500 and columns
        /// of 100 and 150, the last gets max(ColWidth, 250), and a ColWidth of 300 makes the grid
        /// wider than the control. Rows are handled the same way with RowHeight.
        /// </summary>
        void ViewModelSLUserControl_LayoutUpdated(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            Grid layoutGrid = this.Content as Grid;


            if (this.ActualWidth != _lastknownActualWidth || this.ActualHeight != _lastknownActualHeight)
            {
                // Reading ViewModel here may create it. Grids with no row or column definitions
                // are left untouched.
                if (this.ViewModel != null
                    && layoutGrid.ColumnDefinitions.Count > 0
                    && layoutGrid.RowDefinitions.Count > 0)
                {
                    double lastknownSum = 0;

                    // Stops before the last column, which takes the remainder below.
                    for (int i = 0; i < layoutGrid.ColumnDefinitions.Count - 1; i++)
                    {
                        layoutGrid.ColumnDefinitions[i].Width = new GridLength(layoutGrid.ColumnDefinitions[i].ActualWidth);
                        lastknownSum += layoutGrid.ColumnDefinitions[i].Width.Value;
                    }

                    layoutGrid.ColumnDefinitions[layoutGrid.ColumnDefinitions.Count - 1].Width = new GridLength(Math.Max((double)this.ViewModel.ColWidth, this.ActualWidth - lastknownSum));

                    lastknownSum = 0;

                    for (int i = 0; i < layoutGrid.RowDefinitions.Count - 1; i++)
                    {
                        layoutGrid.RowDefinitions[i].Height = new GridLength(layoutGrid.RowDefinitions[i].ActualHeight);
                        lastknownSum += layoutGrid.RowDefinitions[i].Height.Value;
                    }

                    layoutGrid.RowDefinitions[layoutGrid.RowDefinitions.Count - 1].Height = new GridLength(Math.Max((double)this.ViewModel.RowHeight, this.ActualHeight - lastknownSum));
                }

                // Recorded even when the grid was not adjusted, for example with no view model
                // yet, so no retry happens until the size changes again.
                _lastknownActualWidth = this.ActualWidth;
                _lastknownActualHeight = this.ActualHeight;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Eco.Silverlight;component/SLViewModel.xaml", System.UriKind.Relative));
            this.layoutGrid = ((System.Windows.Controls.Grid)(this.FindName("layoutGrid")));
        }
    }
}
