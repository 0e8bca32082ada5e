/*
 * Builds a Silverlight form for an Eco view model. The view model machinery calls back into the
 * IViewUICreator methods here, which lay out text boxes, pickers, data grids, combo boxes and
 * action buttons on the target control's layout grid. Most bindings read through an
 * SLVMDataProvider kept per ViewModelClass in _currencyMapper. Providers are created on first
 * request, so controls can bind to them before their Data is set. After the constructor builds the
 * view model, it fetches data on a background task. Back on the main thread it then chains the
 * providers so each nested class follows the value or grid selection of its owning class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.ViewModel.Runtime;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Silverlight;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Eco.Xaml;

namespace Eco.ViewModel.Silverlight
{
  public class ViewModelImplementorSL : IViewUICreator
  {
    ViewModelSLUserControl m_targetcontrol;
    /// <summary>
    /// One provider per view model class, created on demand by GetEcoObjectDataProvider. The same
    /// instance is bound by that class's controls, gets its Data in
    /// TieTogetherVMClassesWithUIWithBinding, and is read back by TheFunctionToGetCurrentValue to
    /// find the current object.
    /// </summary>
    Dictionary<ViewModelClass, SLVMDataProvider> _currencyMapper = new Dictionary<ViewModelClass, SLVMDataProvider>();
    public ViewModelImplementorSL(ViewModelSLUserControl viewModelSLUserControl, ViewModelRTCreator vmc_c)
    {
      m_targetcontrol= viewModelSLUserControl;
      // The control is cleared before the view model is built, because building receives this
      // instance as its UI creator and the methods below add controls to the control's layout
      // grid.
      viewModelSLUserControl.Clear();
      // HookViewModelEvents is passed as a callback; it sets the ViewModel property that the tasks
      // below read, so it must have run before they do.
      m_targetcontrol.RootVMClass = ViewModelHelper.CreateFromViewModel(m_targetcontrol.EcoSpaceType, m_targetcontrol.EcoSpace, m_targetcontrol.RootObject, vmc_c, null, this, HookViewModelEvents);
      // Without an EcoSpace no data is fetched and no tie-up runs, so no provider gets its Data
      // from this constructor.
      if (m_targetcontrol.EcoSpace != null)
      {
        Eco.Services.IAsyncSupportService ass = Eco.Services.EcoServiceHelper.GetAsyncSupportService(m_targetcontrol.EcoSpace);
        ass.PerformTaskAsync(
          () =>
          {
            // The fetch runs on the background task, while the binding work is dispatched to the
            // main thread because it sets dependency properties on UI elements.
            ViewModel.EnsureSpanFetch();
            ass.DispatchTaskToMainThread(
              () =>
              {
                TieTogetherVMClassesWithUIWithBinding();
                // Every class gets the currency function here; the tie-up step sets it only for
                // classes with a RootColumn.
                foreach (ViewModelClass vmc in ViewModel.AllViewModelClasses.Values)
                  vmc.FunctionToFindCurrent = TheFunctionToGetCurrentValue;
              }
            );
          }
        );
      }
    }

    /// <summary>
    /// For each class with a RootColumn, the class's provider gets a one-way binding on Data from
    /// its owning display class. The source is either the owning grid's SelectedItem or the owning
    /// provider's Data. For a non-collection root column named Customer the paths are
    /// SelectedItem.[Customer].Value or Data.[Customer].Value. For a collection, the whole selected
    /// item or the whole Data is passed on.
    /// </summary>
    private void TieTogetherVMClassesWithUIWithBinding()
    {
      foreach (ViewModelClass viewModelClass in ViewModel.AllViewModelClasses.Values)
      {
        if (viewModelClass.RootColumn != null)
        {
          viewModelClass.FunctionToFindCurrent = TheFunctionToGetCurrentValue;

          string hint = "";
          object source = null;
          SLVMDataProvider target = GetEcoObjectDataProvider(viewModelClass);
          if (viewModelClass.RootColumn.OwningDisplayClass.DisplayAsGrid)
          {
            hint = hint + "Source is Grid for " + viewModelClass.RootColumn.OwningDisplayClass.Name;
            // The indexer needs the "grid" entry that GridFor stores for the owning class, so
            // grids must exist before this runs; a missing entry throws KeyNotFoundException.
            DataGrid data = ((Dictionary<string, object>)viewModelClass.RootColumn.OwningDisplayClass.RootColumn.SpawnedArtifacts)["grid"] as DataGrid;
            source = data;
            Binding binding;
            if (!viewModelClass.RootColumn.IsCollection)
            {
              binding = new Binding("SelectedItem.[" + viewModelClass.RootColumn.Name + "].Value")
              {
                Source = source,
                Mode = BindingMode.OneWay,
                BindsDirectlyToSource = true
              };
              hint = hint + ", target is NonCollection for " + viewModelClass.Name;
            }
            else
            {
              binding = new Binding("SelectedItem")
              {
                Source = source,
                Mode = BindingMode.OneWay,
                BindsDirectlyToSource = true
              };
              hint = hint + ", target is Collection for " + viewModelClass.Name;
            }
            BindingOperations.SetBinding(target, SLVMDataProvider.DataProperty, binding);
          }
          else
          {
            source = GetEcoObjectDataProvider(viewModelClass.RootColumn.OwningDisplayClass);
            hint = hint + "Source NonGrid for " + viewModelClass.RootColumn.OwningDisplayClass.Name;
            Binding binding;
            if (!viewModelClass.RootColumn.IsCollection)
            {
              binding = new Binding("Data.[" + viewModelClass.RootColumn.Name + "].Value")
              {
                Source = source,
                Mode = BindingMode.OneWay,
                BindsDirectlyToSource = true
              };
              hint = hint + ", target is NonCollection for " + viewModelClass.Name;
            }
            else
            {
              binding = new Binding("Data")
              {
                Source = source,
                Mode = BindingMode.OneWay,
                BindsDirectlyToSource = true
              };
              hint = hint + ", target is Collection for " + viewModelClass.Name;
            }
            BindingOperations.SetBinding(target, SLVMDataProvider.DataProperty, binding);
          }
          // TieHint records the chosen wiring in readable form, e.g. "Source is Grid for Orders,
          // target is NonCollection for Customer".
          target.TieHint = hint;
          target.Target = viewModelClass;
          target.Source = viewModelClass.RootColumn.OwningDisplayClass;
        }
      }

      // now for the root
      SLVMDataProvider targetroot = GetEcoObjectDataProvider(ViewModel.RootViewModelClass);
      // The root provider gets no binding: its Data is set directly to the root VMClass created in
      // the constructor, which feeds every provider chained from it.
      targetroot.TieHint = "Root";
      targetroot.Source = ViewModel.RootViewModelClass;
      targetroot.Target = ViewModel.RootViewModelClass;
      targetroot.Data = m_targetcontrol.RootVMClass;
    }

    public Eco.ViewModel.Runtime.ViewModel ViewModel 
    { 
      get; 
      internal set; 
    }

    /// <summary>
    /// Stores the built view model before forwarding it, so this class and the control refer to the
    /// same instance.
    /// </summary>
    internal void HookViewModelEvents(Eco.ViewModel.Runtime.ViewModel vm)
    {
      ViewModel = vm;
      m_targetcontrol.HookViewModelEvents(vm);
    }

    /// <summary>
    /// Uses the indexer, so it throws if no control or tie-up ever created a provider for vmc; a
    /// Data that is null or not a VMClass yields null.
    /// </summary>
    IElement TheFunctionToGetCurrentValue(ViewModelClass vmc)
    {
      VMClass root = _currencyMapper[vmc].Data as VMClass;
      return VMClassAndVMCToCurrentIElement(vmc, root);
    }

    /// <summary>
    /// For a class shown as a grid, the current element is the Content of the grid's selected
    /// VMClass, and vmclass only serves as a non-null check. With no grid artifact or no selection
    /// the result is null. For any other class it is vmclass.Content.
    /// </summary>
    public static IElement VMClassAndVMCToCurrentIElement(ViewModelClass vmc, VMClass vmclass)
    {
      if (vmclass != null)
      {
        if (vmc.DisplayAsGrid)
        {
          object o;
          if (((Dictionary<string, object>)vmc.RootColumn.SpawnedArtifacts).TryGetValue("grid", out o))
          {
            if ((o as DataGrid).SelectedItem as VMClass != null)
              return ((o as DataGrid).SelectedItem as VMClass).Content;
          }
          return null;
        }
        else
          return vmclass.Content;
      }
      return null;
    }

    /// <summary>
    /// Action buttons carry their delegate in Tag, set in Action.
    /// </summary>
    void ctrl_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      ((sender as Button).Tag as Action).Invoke();
    }

    /// <summary>
    /// Each of ColCount columns and RowCount rows sizes to its content but is no smaller than
    /// ColWidth or RowHeight. The control's minimum size is count times size; e.g. 4 columns of
    /// width 100 give MinWidth 400.
    /// </summary>
    public void PrepareDisplayGrid(Eco.ViewModel.Runtime.ViewModel vm)
    {
      for (int i = 0; i < vm.ColCount; i++)
        m_targetcontrol.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto), MinWidth = vm.ColWidth });

      for (int i = 0; i < vm.RowCount; i++)
        m_targetcontrol.layoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto), MinHeight = vm.RowHeight });

      m_targetcontrol.MinWidth = vm.ColWidth * vm.ColCount;
      m_targetcontrol.MinHeight = vm.RowHeight * vm.RowCount;
    }

    /// <summary>
    /// An action column becomes a captioned button with no separate label. A non-empty enable
    /// expression makes IsEnabled follow that column's own value on its class's provider.
    /// Otherwise, enabling follows the root read-only column like the other controls.
    /// </summary>
    public void Action(ViewModelColumn vcol, Action onExecute)
    {
      Button ctrl = new Button() { Content = new TextBlock() { Text = vcol.PresentationString }, Tag = onExecute };
      ctrl.Click += new System.Windows.RoutedEventHandler(ctrl_Click);
      BindingForVisible(ctrl, vcol);
      if(""!= vcol.IfSetColumnIsActionAndThisIsTheEnableExpression)
        ctrl.SetBinding(Button.IsEnabledProperty, new Binding(WrapBindingName(vcol.Name)) {
          Source=GetEcoObjectDataProvider(vcol.ViewModelClass),
          Mode=BindingMode.OneWay});
      else
        BindingForEnable(ctrl, vcol);
      AddAndPosition(vcol, ctrl, false);
    }

    public bool ReadOnly
    {
      get;
      internal set;
    }

    /// <summary>
    /// Picks the editor by the column's non-nullable result type, in this order: DateTime gives a
    /// DatePicker, an image blob gives an image with a change button, bool gives a CheckBox, any
    /// static column gives a TextBlock, and anything else a TextBox. The DatePicker and CheckBox
    /// branches require a non-static column, so a static DateTime or bool becomes a TextBlock. The
    /// image branch has no such check.
    /// </summary>
    public void SimpleUIFor(ViewModelColumn vcol)
    {
      FrameworkElement ctrl;

      bool addLabel = true;
      Type type = vcol.GetNonNullableResultType();

      Binding binding;

      if (type == typeof(DateTime) && !vcol.IsStatic)
      {
        ctrl = new System.Windows.Controls.DatePicker();
        binding = new Binding(WrapBindingName(vcol.Name))
        {
          Source = GetEcoObjectDataProvider(vcol.OwningDisplayClass),
          Mode = CommonXamlStuff.DeduceModeFromType(vcol),
          UpdateSourceTrigger = m_targetcontrol.UpdateSourceTrigger
        };
        AddStringFormat(binding, vcol);
        (ctrl as DatePicker).SetBinding(System.Windows.Controls.DatePicker.SelectedDateProperty, binding);
        AddValidations(binding, vcol);
        BindingForEnable(ctrl, vcol);
      }
      else if (type == typeof(byte[]) && vcol.ModelInfo != null && vcol.ModelInfo.TaggedValues.ValueForTag(Eco.UmlRt.EcoTaggedValues.BlobType.Tag) == Eco.UmlRt.EcoTaggedValues.BlobType_Image)
      {
        // Row 0 holds the image and takes the remaining height; row 1 sizes to the 20-pixel
        // button.
        System.Windows.Controls.Grid grid = new System.Windows.Controls.Grid() { };
        grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition());
        grid.RowDefinitions.Add(new RowDefinition() { Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Auto) });
        ctrl = grid;

        System.Windows.Controls.Image image = new System.Windows.Controls.Image();
        System.Windows.Controls.Button changeimgbutton = new Button() { Tag = vcol };
        changeimgbutton.Click += new System.Windows.RoutedEventHandler(changeimgbutton_Click);
        changeimgbutton.Height = 20;
        changeimgbutton.Content = new TextBlock() { Text = "..." };

        System.Windows.Controls.Grid.SetRow(changeimgbutton, 1);

        grid.Children.Add(image);
        grid.Children.Add(changeimgbutton);

        // The explicit size covers the spanned cells, e.g. ColSpan 2 with ColWidth 100 gives width
        // 200.
        ctrl.Width = vcol.ColSpan * vcol.ViewModel.ColWidth;
        ctrl.Height = vcol.RowSpan * vcol.ViewModel.RowHeight;
        binding = new Binding(WrapBindingName(vcol.Name))
        {
          Source = GetEcoObjectDataProvider(vcol.OwningDisplayClass),
          Mode = BindingMode.OneWay,
          Converter = new ImageBlobConverter()
        };

        // In design or preview mode the image grid is replaced by a placeholder button, so the
        // binding built above is never attached.
        if (m_targetcontrol.DesignMode || m_targetcontrol.Preview)
        {
          ctrl = new System.Windows.Controls.Button() { Content = new TextBlock() { Text = "Image goes here" } };
        }
        else
        {
          // The image binding is one-way through ImageBlobConverter; new bytes are written by
          // changeimgbutton_Click.
          image.SetBinding(System.Windows.Controls.Image.SourceProperty, binding);
          BindingForEnable(changeimgbutton, vcol);
        }
      }
      else if (type == typeof(bool) && !vcol.IsStatic)
      {
        ctrl = new System.Windows.Controls.CheckBox();
        binding = new Binding(WrapBindingName(vcol.Name))
        {
          Source = GetEcoObjectDataProvider(vcol.OwningDisplayClass),
          Mode = CommonXamlStuff.DeduceModeFromType(vcol),
          UpdateSourceTrigger = m_targetcontrol.UpdateSourceTrigger
        };
        AddStringFormat(binding, vcol);
        (ctrl as CheckBox).SetBinding(CheckBox.IsCheckedProperty, binding);
        AddValidations(binding, vcol);
        BindingForEnable(ctrl, vcol);
      }
      else if (vcol.IsStatic)
      {
        ctrl = new TextBlock();
        // Preview shows the column name instead of a bound value.
        if (m_targetcontrol.Preview)
        {
          (ctrl as TextBlock).Text = vcol.Name;
        }
        else
        {
          binding = new Binding(WrapBindingName(vcol.Name))
          {
            Source = GetEcoObjectDataProvider(vcol.OwningDisplayClass),
            Mode = BindingMode.OneWay
          };
          AddStringFormat(binding, vcol);
          (ctrl as TextBlock).SetBinding(System.Windows.Controls.TextBlock.TextProperty, binding);
          AddValidations(binding, vcol);
        }
        if (vcol.IsNumericType())
        {
          (ctrl as TextBlock).TextAlignment = System.Windows.TextAlignment.Right;
        }
      }
      else
      {
        ctrl = new TextBox();
        binding = new Binding(WrapBindingName(vcol.Name))
        {
          Source = GetEcoObjectDataProvider(vcol.OwningDisplayClass),
          Mode = CommonXamlStuff.DeduceModeFromType(vcol),
          UpdateSourceTrigger = m_targetcontrol.UpdateSourceTrigger
        };
        AddStringFormat(binding, vcol);
        (ctrl as TextBox).SetBinding(TextBox.TextProperty, binding);
        // Text boxes follow the root read-only column through IsReadOnly rather than through
        // BindingForEnable.
        BindingForReadOnly(ctrl as TextBox, vcol);
        AddValidations(binding, vcol);
        if (vcol.RowSpan > 1)
          (ctrl as TextBox).TextWrapping = System.Windows.TextWrapping.Wrap;

        // Only double and int, nullable or not, are right-aligned here; a decimal value stays
        // left-aligned.
        Type t = vcol.ExpressionResultType.ObjectType;
        t = Eco.Support.TypeSupport.StripNullable(t);
        if (t == typeof(double) || t == typeof(int))
        {
          (ctrl as TextBox).TextAlignment = System.Windows.TextAlignment.Right;
        }
      }

      BindingForVisible(ctrl, vcol);
      AddAndPosition(vcol, ctrl, addLabel);
    }

    /// <summary>
    /// Creates and registers the provider on the first request, so every caller asking for the same
    /// class shares one instance.
    /// </summary>
    private SLVMDataProvider GetEcoObjectDataProvider(ViewModelClass viewModelClass)
    {
      SLVMDataProvider edp;
      if (!_currencyMapper.TryGetValue(viewModelClass, out edp))
      {
        edp = new SLVMDataProvider();
        _currencyMapper.Add(viewModelClass, edp);
      }
      return edp;
    }

    /// <summary>
    /// Finds the current object of the column's class and, under full trust, lets the user pick a
    /// .jpg file. It reads the whole file and evaluates the column's OCL expression on that object.
    /// The bytes are assigned to the resulting element if it is mutable. An empty file changes
    /// nothing, and any exception is caught and ignored.
    /// </summary>
    void changeimgbutton_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      ViewModelColumn vcol = (sender as Button).Tag as ViewModelColumn;
      if (null != vcol && vcol.ViewModelClass.FunctionToFindCurrent != null)
      {
        IElement activeElement = vcol.ViewModelClass.FunctionToFindCurrent(vcol.ViewModelClass);
        if (activeElement != null)
        {
          try
          {
            if (System.AppDomain.CurrentDomain.IsFullyTrusted)
            {
              var fileDialog = new Microsoft.Win32.OpenFileDialog();
              fileDialog.Filter = "Image files (.jpg)|*.jpg";

              if (fileDialog.ShowDialog() == true)
              {
                System.IO.FileStream imgstream = System.IO.File.OpenRead(fileDialog.FileName);
                byte[] data = new byte[imgstream.Length];
                imgstream.Read(data, 0, (int)imgstream.Length);

                if (data.Length == 0)
                  return;
                IElement element = Eco.Services.EcoServiceHelper.GetOclService(activeElement).Evaluate(activeElement, vcol.Expression, vcol.ViewModel.GetIExternalVariableList());
                if (element != null && element.Mutable)
                  element.AsObject = data;
              }
            }
            else
            {
              // Without full trust, only a message is shown.
              System.Windows.MessageBox.Show(
                  "Application is not allowed to open a the OpenFileDialog\r\n(HasElevatedPermissions==false) - deploy as standalone..."
                  );
            }
          }
          catch { }
        }
      }
    }
    /// <summary>
    /// Read-only state comes from the column's read-only column on the root class's provider, not
    /// from the column's own class.
    /// </summary>
    private void BindingForReadOnly(TextBox ctrl, ViewModelColumn vcol)
    {
      if (null != ctrl)
        ctrl.SetBinding(TextBox.IsReadOnlyProperty, new Binding(WrapBindingName(vcol.NameOfReadOnlyColumnInRootHandle())) { Source = GetEcoObjectDataProvider(vcol.ViewModel.RootViewModelClass), Mode = BindingMode.OneWay });
    }
    /// <summary>
    /// Only Control subclasses have IsEnabled; for other elements such as TextBlock or Grid nothing
    /// is bound.
    /// </summary>
    private void BindingForEnable(FrameworkElement ctrl, ViewModelColumn vcol)
    {
      if (null!=(ctrl as Control))
        (ctrl as Control).SetBinding(Control.IsEnabledProperty, new Binding(WrapBindingName(vcol.NameOfReadOnlyColumnInRootHandle())) { Source = GetEcoObjectDataProvider(vcol.ViewModel.RootViewModelClass), Mode = BindingMode.OneWay, Converter = new ReadOnlyToEnabledConverter() });
    }
    /// <summary>
    /// For column Name the path is Data.[Name].Value: the provider's Data, indexed by column name,
    /// then its value.
    /// </summary>
    private string WrapBindingName(string p)
    {
      return "Data.[" + p + "].Value";
    }
    /// <summary>
    /// Same path without .Value, e.g. Data.[Lines], which gives the indexed entry itself.
    /// </summary>
    private string WrapBindingNameForCollections(string p)
    {
      return "Data.[" + p + "]";
    }
    /// <summary>
    /// Relative to each item rather than to a provider, e.g. [Name].Value, so it suits an item
    /// display path.
    /// </summary>
    private string WrapBindingNameCollectionItem(string p)
    {
      return "" + "[" + p + "].Value";
    }

    /// <summary>
    /// Visibility follows the column's visible column on the root class's provider through
    /// BoolToVisibilityConverter.
    /// </summary>
    private void BindingForVisible(FrameworkElement ctrl, ViewModelColumn vcol)
    {
      if (null != ctrl)
        ctrl.SetBinding(FrameworkElement.VisibilityProperty, new Binding(WrapBindingName(vcol.NameOfVisibleColumnInRootHandle())) { Source = GetEcoObjectDataProvider(vcol.ViewModel.RootViewModelClass), Mode = BindingMode.OneWay, Converter = new BoolToVisibilityConverter() });
    }
    /// <summary>
    /// Only pick-list columns with a DetailAssociation produce a combo box; otherwise nothing is
    /// added to the layout. The first column of that association supplies the displayed text, the
    /// pick list supplies the items, and the edited column's value is the selected value.
    /// </summary>
    public void Combobox(ViewModelColumn vcol)
    {
      ComboBox combo = new ComboBox();
      ViewModelColumn cfpl = vcol.ColumnForPickList;
      if (null != cfpl.DetailAssociation)
      {
        if (cfpl.DetailAssociation.Columns.Count > 0)
          combo.DisplayMemberPath = WrapBindingNameCollectionItem(cfpl.DetailAssociation.Columns[0].Name);
        // ItemsSource and SelectedValue are bound onto the EcoComboboxBugFixer, and the combo
        // reads both from it, so the combo does not bind to the providers directly.
        EcoComboboxBugFixer fix = new EcoComboboxBugFixer(combo);
        BindingOperations.SetBinding(fix, EcoComboboxBugFixer.ItemsSourceProperty, new Binding("Data.[" + cfpl.Name + "]") { Source = GetEcoObjectDataProvider(cfpl.DetailAssociation), BindsDirectlyToSource = true, Converter = new DebugPassThroughConverter("cbf itemsource") });
        // Each item's object is used as the selected value, the same kind of value as the column's.
        combo.SelectedValuePath = CommonXamlStuff.PickListValuePath;

        Binding b = new Binding("Data.[" + vcol.Name + "].Value")
        {
          Source = GetEcoObjectDataProvider(vcol.OwningDisplayClass),
          Mode = CommonXamlStuff.DeduceModeFromType(vcol),
          UpdateSourceTrigger = m_targetcontrol.UpdateSourceTrigger,
          Converter = new DebugPassThroughConverter("cbf selectedvalue")
        };
        AddStringFormat(b, vcol);
        BindingOperations.SetBinding(fix, EcoComboboxBugFixer.SelectedValueProperty, b);
        combo.SetBinding(ComboBox.SelectedValueProperty, new Binding("SelectedValue") { Source = fix, Converter = new DebugPassThroughConverter("cb selectedvalue") });

        combo.SetBinding(ComboBox.ItemsSourceProperty, new Binding("ItemsSource") { Source = fix, Converter = new DebugPassThroughConverter("cb ItemsSource") });
        // Keeps the combo's selection in step with the current item of its items source.
        combo.IsSynchronizedWithCurrentItem = true;

        AddValidations(b, vcol);
        BindingForEnable(combo, vcol);
        BindingForVisible(combo, vcol);
        AddAndPosition(vcol, combo, true);
      }
    }

    /// <summary>
    /// Builds a DataGrid bound to the class's root column collection, with one grid column per
    /// plain column. Tag holds the class for the selection, context-menu and double-click handlers.
    /// The "grid" artifact is what the tie-up step and VMClassAndVMCToCurrentIElement read back.
    /// </summary>
    public void GridFor(ViewModelClass vclass)
    {
      DataGrid dgv = new DataGrid();
      dgv.AutoGenerateColumns = false;
      Binding binding = new Binding("Data.[" + vclass.RootColumn.Name + "]") { Source = GetEcoObjectDataProvider(vclass) };
      AddValidations(binding, vclass.RootColumn);
      dgv.SetBinding(DataGrid.ItemsSourceProperty, binding);

      dgv.Columns.Clear();
      dgv.Tag = vclass;
      dgv.SelectionChanged += new SelectionChangedEventHandler(dgv_SelectionChanged);
      ContextMenu dgvmenu = new ContextMenu();
      dgvmenu.Opened += new System.Windows.RoutedEventHandler(dgv_ContextMenu_Opened);
      dgv.ContextMenu = dgvmenu;
      dgv.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(dgv_MouseLeftButtonDown);

      // Add throws on a duplicate key, so GridFor can run only once per class.
      vclass.RootColumn.SpawnedArtifacts.Add("grid", dgv);

      dgv.Name = vclass.RootColumn.GetSuggestedNameForSpawnedGrid();

      // A caption puts the grid under a label in an auto-sized row, with the grid filling the
      // rest.
      if (vclass.RootColumn.PresentationString != "")
      {
        System.Windows.Controls.Grid grid = new System.Windows.Controls.Grid();
        grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
        grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition() { Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto) });
        grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition() { Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star) });

        System.Windows.Controls.TextBlock label = new System.Windows.Controls.TextBlock();
        label.Text = vclass.RootColumn.PresentationString;
        grid.Children.Add(label);
        System.Windows.Controls.Grid.SetRow(label, 0);
        grid.Children.Add(dgv);
        System.Windows.Controls.Grid.SetRow(dgv, 1);

        vclass.RootColumn.SpawnedArtifacts.Add("label", label);
        BindingForVisible(grid, vclass.RootColumn);
        AddAndPosition(vclass.RootColumn, grid, false);
        // AddAndPosition registered the wrapper grid under "control"; the indexer replaces it with
        // the DataGrid, where Add would throw on the existing key.
        vclass.RootColumn.SpawnedArtifacts["control"] = dgv;
      }
      else
      {
        BindingForVisible(dgv, vclass.RootColumn);
        AddAndPosition(vclass.RootColumn, dgv, false);
      }

      foreach (ViewModelColumn viewColumn in vclass.Columns)
      {
        // Pick-list columns, detail associations and actions get no grid column.
        if (!viewColumn.ColumnUsedForPickList
        && viewColumn.DetailAssociation == null && !viewColumn.IsAction)
        {
          DataGridColumn dgvc = null;
          bool contentoverride = false;

          if (viewColumn.ContentOverride)
          {
            DataGridTemplateColumn templcol = new DataGridTemplateColumn();
            dgvc = templcol;
            templcol.Header = viewColumn.PresentationString;
            contentoverride = true;
          }
          else{
            dgvc = CommonXamlStuff.HandleDifferentColumnTypes(
                                    viewColumn, 
                                    dgv, 
                                    m_targetcontrol.UpdateSourceTrigger, 
                                    AddStringFormat, 
                                    AddValidations);
          }
          dgv.Columns.Add(dgvc);
          // Both the minimum and the starting width are ColSpanWhenInGrid times ColWidth, e.g. 3 ×
          // 80 = 240 pixels.
          dgvc.MinWidth = viewColumn.ColSpanWhenInGrid * vclass.ViewModel.ColWidth;
          dgvc.Width = new System.Windows.Controls.DataGridLength(viewColumn.ColSpanWhenInGrid * vclass.ViewModel.ColWidth);
          dgvc.CanUserSort = true;
          // Grid columns take read-only and visibility changes through this callback rather than
          // through bindings; a hidden column is collapsed.
          viewColumn.ViewModel.UpdateReadOnlyAndVisibleChangeAction(viewColumn, dgvc, (VMc, obj, areadonly, avisible) =>
          {
            (obj as DataGridColumn).IsReadOnly = areadonly;
            if (avisible)
              (obj as DataGridColumn).Visibility = System.Windows.Visibility.Visible;
            else
              (obj as DataGridColumn).Visibility = System.Windows.Visibility.Collapsed;
          });
          viewColumn.SpawnedArtifacts.Add("control", dgvc);
          // Template columns are handed to CheckColumnOverride as grid columns.
          if (contentoverride)
            viewColumn.ViewModel.CheckColumnOverride(viewColumn, ViewModelUIComponentType.gridCol);
        }
      }
    }

    /// <summary>
    /// Publishes the selected row's element into the class's current-object OCL variable, or null
    /// when nothing is selected.
    /// </summary>
    void dgv_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      ViewModelClass viewModelClass = (sender as DataGrid).Tag as ViewModelClass;
      VMClass vc = (sender as DataGrid).SelectedItem as VMClass;
      IElement element = null;
      if(null!=vc)
        element = vc.Content;
      viewModelClass.ViewModel.SetOclVariableValueFromName(viewModelClass.NameOfCurrentVariable(), element);
    }

    /// <summary>
    /// Looks up a string resource named after the style, e.g. StyleRef Money reads
    /// Money.StringFormat. A missing or empty resource leaves the format unset.
    /// </summary>
    void AddStringFormat(BindingBase b, ViewModelColumn viewModelColumn)
    {
      if (!string.IsNullOrEmpty(viewModelColumn.StyleRef))
      {
        string format = m_targetcontrol.TryFindResource(viewModelColumn.StyleRef + ".StringFormat") as string;
        if (!string.IsNullOrEmpty(format))
          b.StringFormat = format;
      }
    }

    void AddValidations(BindingBase b, ViewModelColumn viewModelColumn)
    {

      if (b is Binding)
      {
        foreach (ViewModelValidation vmv in viewModelColumn.ViewModelValidations.Values)
        {
          continue;
        }
      }
    }

    public virtual void FinalizeUI(Eco.ViewModel.Runtime.ViewModel vm)
    {
    }

    /// <summary>
    /// Works out the class from the menu's target. A grid's Tag holds its class, and a column's Tag
    /// yields its owning display class. Any other target leaves null for PopulateActions.
    /// </summary>
    internal void dgv_ContextMenu_Opened(object sender, System.Windows.RoutedEventArgs e)
    {
      ContextMenu menu = sender as ContextMenu;

      Control parent = (menu.PlacementTarget as Control);
      ViewModelClass viewModelClass = null;
      if (parent != null && ((parent).Tag is ViewModelClass))
      {
        viewModelClass = ((parent).Tag as ViewModelClass);
      }
      else if (parent != null && ((parent).Tag is ViewModelColumn))
      {
        viewModelClass = (((parent).Tag as ViewModelColumn)).OwningDisplayClass;
      }

      // The snapshot is taken before PopulateActions changes the menu.
      object[] items= new object[menu.Items.Count];
      menu.Items.CopyTo(items, 0);
      bool addAutoFormAction = false;
      bool clearOldItems = false;
      (m_targetcontrol.ViewModel).PopulateActions(menu, viewModelClass, out addAutoFormAction, out clearOldItems);

      // When clearOldItems is set, only the items from before population are removed.
      if (clearOldItems)
      {
        foreach (object ob in items)
          menu.Items.Remove(ob);
      }
    }

    /// <summary>
    /// Hooked to MouseDoubleClick; navigates to the current element of the grid's class.
    /// </summary>
    void dgv_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      ViewModelClass viewModelClass = (sender as Control).Tag as ViewModelClass;
      if (viewModelClass != null)
        m_targetcontrol.Navigate(TheFunctionToGetCurrentValue(viewModelClass), viewModelClass);
    }

    /// <summary>
    /// Places the control at the column's XPos and YPos with its spans and records it as the
    /// "control" artifact, which throws if one already exists. A label goes into the columns just
    /// left of the control, spanning PresentationStringColSpan but at least one column. E.g. XPos 3
    /// with span 0 puts a one-column label in column 2, while XPos 0 leaves no room. Empty captions
    /// get no label either.
    /// </summary>
    private void AddAndPosition(ViewModelColumn vcol, FrameworkElement ctrl, bool addLabel)
    {
      m_targetcontrol.layoutGrid.Children.Add(ctrl);
      Grid.SetColumn(ctrl, vcol.XPos);
      Grid.SetRow(ctrl, vcol.YPos);
      Grid.SetColumnSpan(ctrl, vcol.ColSpan);
      Grid.SetRowSpan(ctrl, vcol.RowSpan);
      // Only Control subclasses are stretched to fill their cells.
      if (ctrl is Control)
      {
        (ctrl as Control).VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
        (ctrl as Control).HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
      }
      vcol.SpawnedArtifacts.Add("control", ctrl);
      if (addLabel)
      {
        int labelSpan = Math.Max(1, vcol.PresentationStringColSpan);

        if (vcol.XPos - labelSpan >= 0 && vcol.PresentationString != "")
        {
          TextBlock label = new TextBlock();
          label.Text = vcol.PresentationString;
          m_targetcontrol.layoutGrid.Children.Add(label);
          Grid.SetColumn(label, vcol.XPos - labelSpan);
          Grid.SetColumnSpan(label, labelSpan);
          Grid.SetRow(label, vcol.YPos);
          vcol.SpawnedArtifacts.Add("label", label);
          // The label hides together with its control.
          BindingForVisible(label, vcol);
        }
      }
    }
 }
}
