/*
 * Turns an XML view model definition into a ViewModel object, in two stages that Iterate runs in a
 * fixed order. ParseXml builds one class for the Span root and one for each Nesting child. It then
 * builds each class's columns, resolves pick-list and nesting links, types each column's OCL
 * expression, and grows the grid extents. CreateDataAndUI then wires handles and data columns
 * through IViewDataCreator. Next it sorts positioned columns by tab index and asks the optional
 * IViewUICreator for controls, calling the override and style hooks each time. Both stages share
 * _xdoc and _tss, and the second one only reads classes and columns that the first has already
 * filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using System.Xml.Linq;
using System.Windows.Input;


using Eco;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
  /// <summary>
  /// ViewModelRTCreator is the interface for building the ViewModelClass's.
  /// </summary>
  public partial class ViewModelRTCreator
  {
    /// <summary>
    /// The parsed definition. ParseXml and the two name getters read it, and they only find content
    /// when the root element is named "Span".
    /// </summary>
    XDocument _xdoc = null;
    /// <summary>
    /// Resolves classes by id or name and gives access to the OCL type service used to type column
    /// expressions.
    /// </summary>
    ITypeSystemService _tss = null;

    /// <summary>
    /// Constructor with TypeSystemService as parameter for use inside the application. 
    /// </summary>
    public ViewModelRTCreator(XDocument xdoc, ITypeSystemService tss)
    {
      // No parsing happens here; the document is only read by Iterate and the name getters.
      _xdoc = xdoc;
      _tss = tss;
    }

    /// <summary>
    /// Creates a creator from an XML string, for use by XML editors and for OCL formula validation
    /// </summary>
    public static ViewModelRTCreator LoadFromXmlString(string xml, ITypeSystemService tss)
    {
      // Malformed XML makes XDocument.Parse throw, so the error surfaces here rather than later in
      // Iterate.
      XDocument xdoc = XDocument.Parse(xml);
      return new ViewModelRTCreator(xdoc, tss);
    }


    /// <summary>
    /// This function is the main function. First data access/generation is performed and afterwards all queries are read and data access is performed.
    /// Finally datastructures are exposed to users.
    /// </summary>
    /// <param name="aViewDataCreator">Contains the access methods for access to data.</param>
    /// <param name="aViewUICreator">Contains the UI creator methods for UI Generation. This is used because same ViewModels can be used for both Silverlight and VCL</param>
    public ViewModel Iterate(IViewDataCreator aViewDataCreator,
                             IViewUICreator aViewUICreator,
                             string EcoSpaceTypeName,
                             Type EcoSpaceType,
                             EcoSpace EcoSpace,
                             Action<ViewModel> InitViewModelAction)
    {

      // Initialize and create viewmodel
      ViewModel vm = new ViewModel(EcoSpaceTypeName, EcoSpaceType, EcoSpace, _tss, aViewUICreator);

      // Call Init
      if (InitViewModelAction != null)
        InitViewModelAction(vm);

      // Parse XML input
      ParseXml(aViewDataCreator, vm);

      // Create and initialize Data and UI-Data-access.
      CreateDataAndUI(aViewDataCreator, aViewUICreator, vm);


      // The init callback ran before parsing, so anything it set on vm is already in place when
      // ParseXml and CreateDataAndUI run.
      return vm;
    }


    /// <summary>
    /// Works in three passes over AllViewModelClasses: root handle setup, then data wiring for
    /// every class, then UI creation class by class, and finally FinalizeUI.
    /// </summary>
    private void CreateDataAndUI(IViewDataCreator aViewDataCreator, IViewUICreator aViewUICreator, ViewModel vm)
    {
      // A null UI creator yields a data-only view model; every UI call below is guarded the same
      // way.
      if (aViewUICreator != null)
      {
        aViewUICreator.PrepareDisplayGrid(vm);
      }

      // Populate OCL variable-list and build RootHandle-Root expression (i.e. the duties normally done by the AutoForm Generator).
      if (vm.AllViewModelClasses.Count > 0)
      {
        // Skipped when no class was parsed, for example when the XML has no Span root or the Span
        // has no resolvable class or name.
        vm.RootHandle.Variables = vm.OclVariables();
        // Chains the root class's handle to the view model's root handle so that nested
        // expressions evaluate against it.
        if (vm.RootViewModelClass.Handle != null)
          vm.RootViewModelClass.Handle.RootHandle = vm.RootHandle;

        if (vm.RootViewModelClass.IClass != null)
          vm.RootHandle.StaticValueTypeName = vm.RootViewModelClass.IClass.Name;
      }

      // Execute GetValueAndSubscribe on all handles     
      foreach (ViewModelClass viewClass in vm.AllViewModelClasses.Values)
      {
        ViewModelClass vmc = viewClass;
        // Seeker nestings get no handle in ParseXml, so they get no expression, master-detail link
        // or data columns here.
        if (vmc.UsedForSeekerColumns)
          continue;

        // The handle can be null, so the guard keeps the variable assignment from throwing.
        if (vmc.Handle != null)
          vmc.Handle.Variables = vm.OclVariables();

        // Set Rot-Expression (i.e. the duties normally done by the AutoForm Generator).
        if (vmc.RootColumn != null)
        {
          // Only nestings that some column names as its ReferedNesting have a RootColumn; that
          // column's expression drives this class's handle.
          aViewDataCreator.SetExpressionOnHandle(vmc.RootColumn.Expression, vmc);
        }

        if (vmc.RootColumn != null)
        {
          // Links this class's handle as a detail of the class that owns the referring column.
          aViewDataCreator.ConnectMasterDetail(vmc.RootColumn.OwningDisplayClass, vmc);
        }

        foreach (ViewModelColumn viewColumn in vmc.Columns)
        {
          ViewModelColumn vmcc = viewColumn;

          // Columns that point at a nesting are shown through the nested class, so they are not
          // added as data columns.
          if (vmcc.DetailAssociation == null)
          {
            try
            {
              // Non-action columns are always added; action columns are added only when their
              // enable expression differs from the empty string.
              if (!vmcc.IsAction)
                aViewDataCreator.AddViewModelColumn(vmc, vmcc);
              else if (vmcc.IfSetColumnIsActionAndThisIsTheEnableExpression != "")
              {
                // Add Ocl for enable
                aViewDataCreator.AddViewModelColumn(vmc, vmcc);
              }
            }
            catch (Exception e)
            {
              // A failing column does not stop the loop; its message marks it, and every UI branch
              // below needs ErrorOnInit to be empty.
              vmcc.ErrorOnInit = e.Message;
            }
          }
        }
      }

      // Create UI
      int IncreasingColumntabOrder = 0;
      // The counter is declared outside the class loop, so design-order indices keep rising across
      // classes instead of restarting at 1.
      foreach (ViewModelClass viewClass in vm.AllViewModelClasses.Values)
      {

        ViewModelClass vmc = viewClass;
        // Maps tab index to column for one class; the first column to claim an index keeps it.
        Dictionary<int, ViewModelColumn> TabOrderDictionary = new Dictionary<int, ViewModelColumn>();

        foreach (ViewModelColumn viewColumn in vmc.Columns)
        {
          ViewModelColumn vmcc = viewColumn;
          // A pick-list source column is left out because its owner's combobox shows it.
          if (vmcc.XPos >= 0 &&
              vmcc.YPos >= 0 &&
              vmcc.ErrorOnInit == "" &&
              !vmcc.ColumnUsedForPickList)
          {

            // The counter rises for every eligible column whatever the tab order mode, so design
            // order always matches the column sequence.
            IncreasingColumntabOrder++;

            int tabIndex = IncreasingColumntabOrder;
            int x = vmcc.XPos;

            switch (vm.TabOrder)
            {
              case TabOrder.DisplayOrderXBeforeY:
                // Row-major: XPos 2 and YPos 3 give (3+1)*1000+2 = 4002, so tabbing runs across a
                // row before moving down.
                tabIndex = (vmcc.YPos + 1) * 1000 + x;
                break;

              case TabOrder.DisplayOrderYBeforeX:
                // Column-major: XPos 2 and YPos 3 give (2+1)*1000+3 = 3003, so tabbing runs down a
                // column before moving right.
                tabIndex = (x + 1) * 1000 + vmcc.YPos;
                break;

              case TabOrder.ColumnDesignOrder:
                tabIndex = IncreasingColumntabOrder;
                break;
            }

            // Two columns with the same index, for example the same X and Y, keep only the first
            // one; the second gets no SuggestedTabOrder and no UI.
            if (!TabOrderDictionary.ContainsKey(tabIndex))
            {
              TabOrderDictionary.Add(tabIndex, vmcc);
              vmcc.SuggestedTabOrder = tabIndex;
            }
          }

        }

        // Sorting by key makes the UI creator receive controls in tab order.
        ViewModelColumn[] IndexedColumns = TabOrderDictionary.OrderBy(q => q.Key).Select(q => q.Value).ToArray();

        foreach (ViewModelColumn viewColumn in IndexedColumns)
        {
          ViewModelColumn vmcc = viewColumn;
          if (vmcc.XPos > -1 &&
              vmcc.YPos > -1 &&
              vmcc.ErrorOnInit == "")
          {
            // Action columns have a null ExpressionResultType after ParseXml, so they skip this
            // block and reach the action block below.
            if (aViewUICreator != null && vmcc.ExpressionResultType != null)
            {
              // This branch only builds per-column controls for single-object classes; grid
              // classes get a single grid further down.
              if (vmc.DisplayAsGrid == false && !vmc.ClassIsPickList)
              {
                // A column that has a resolved pick-list source becomes a combobox instead of a
                // simple control.
                if (vmcc.ColumnForPickList != null && vmcc.HasDisplayPosition())
                {
                  // When ContentOverride is set, the default control is created anyway and the
                  // override check only notifies listeners, with its result ignored; otherwise the
                  // check's result decides whether the default control is created.
                  if (vmcc.ContentOverride)
                  {
                    aViewUICreator.Combobox(vmcc);
                    vm.CheckColumnOverride(vmcc, ViewModelUIComponentType.combo);  // just signal 
                  }
                  else if(vm.CheckColumnOverride(vmcc, ViewModelUIComponentType.combo))
                    aViewUICreator.Combobox(vmcc);

                  // The style hook runs in both cases, whether or not the default control was
                  // created.
                  vm.HandleApplyStyle(vmcc, ViewModelUIComponentType.combo);
                }
                else if (vmcc.DetailAssociation == null && vmcc.HasDisplayPosition() && !vmcc.IsAction)
                {
                  // Same override pattern as the combobox branch, for plain single-value columns.
                  if (vmcc.ContentOverride)
                  {
                    aViewUICreator.SimpleUIFor(vmcc);
                    vm.CheckColumnOverride(vmcc, ViewModelUIComponentType.simple);  // just signal 
                  }
                  else if (vm.CheckColumnOverride(vmcc, ViewModelUIComponentType.simple))
                    aViewUICreator.SimpleUIFor(vmcc);

                  vm.HandleApplyStyle(vmcc, ViewModelUIComponentType.simple);
                }
              }
            }


            // Handle actions in code...
            if (vmcc.IsAction && vmcc.HasDisplayPosition() && aViewUICreator != null)
            {
              // Action controls are created for grid classes too, since this block does not test
              // DisplayAsGrid; OnExecute is passed as the callback.
              if (vmcc.ContentOverride)
              {
                aViewUICreator.Action(vmcc, vmcc.OnExecute);
                vm.CheckColumnOverride(vmcc, ViewModelUIComponentType.action);  // just signal 
              }
              else if (vm.CheckColumnOverride(vmcc, ViewModelUIComponentType.action))
                aViewUICreator.Action(vmcc, vmcc.OnExecute);

              vm.HandleApplyStyle(vmcc, ViewModelUIComponentType.action);
            }

          }
        }

        // ParseXml sets DisplayAsGrid when the referring column's expression yields a collection;
        // pick-list classes get no grid.
        if (vmc.DisplayAsGrid && aViewUICreator != null && !vmc.ClassIsPickList)
        {
          if (vmc.RootColumn != null)
          {
            // No grid is built unless the referring column itself has a display position.
            if (vmc.RootColumn.HasDisplayPosition())
            {
              if (vmc.RootColumn.ContentOverride)
              {
                aViewUICreator.GridFor(vmc);
                vm.CheckColumnOverride(vmc.RootColumn, ViewModelUIComponentType.grid);  // just signal 
              }
              else if (vm.CheckColumnOverride(vmc.RootColumn, ViewModelUIComponentType.grid))
                aViewUICreator.GridFor(vmc);

              vm.HandleApplyStyle(vmc.RootColumn, ViewModelUIComponentType.grid);

              // The grid-column style hook runs for every column of the class, including those
              // skipped earlier for position or errors.
              foreach (ViewModelColumn viewGridColumn in vmc.Columns)
              {
                ViewModelColumn vmcc = viewGridColumn;

                vm.HandleApplyStyle(vmcc, ViewModelUIComponentType.gridCol);
              }
            }

          }
        }
      }

      // Runs once, after every class has been processed.
      if (aViewUICreator != null)
        aViewUICreator.FinalizeUI(vm);
    }

    #region XMLparse

    /// <summary>
    /// Works in phases: root attributes and the span class, then variables, validations and nesting
    /// classes, then columns per class, then OCL typing, then grid extents, then the validation
    /// handle; a later phase relies on the objects built by the earlier ones.
    /// </summary>
    private void ParseXml(IViewDataCreator aViewDataCreator, ViewModel vm)
    {
      // XDocument.Element only returns the root when it is named "Span"; otherwise nothing is
      // parsed, but PopulateValidationHandle still runs.
      XElement spans = _xdoc.Element("Span");

      if (spans != null)
      {
        // Null when the span has no Class element.
        IClassifier spancl = LookUpClassfierFromNodeWithClass(spans);
        XAttribute spanName = spans.Attribute("Name");
        XElement columns = spans.Element("OwnedColumns");
        XElement spanVariables = spans.Element("SpanVariables");
        XElement spanValidations = spans.Element("SpanValidations");

        XElement splitterpos = spans.Element("ColumnSplitterPosition");

        if (splitterpos != null)
        {
          // Positions are passed on as raw strings; child elements without a Pos attribute are
          // ignored.
          foreach (XElement el in splitterpos.Elements())
          {
            if (el.Attribute("Pos") != null)
              vm.AddSplitterPosColumn(el.Attribute("Pos").Value);
          }
        }

        splitterpos = spans.Element("RowSplitterPosition");

        if (splitterpos != null)
        {
          foreach (XElement el in splitterpos.Elements())
          {
            if (el.Attribute("Pos") != null)
              vm.AddSplitterPosRow(el.Attribute("Pos").Value);
          }
        }



        XAttribute rcnt = spans.Attribute("RowCount");
        XAttribute ccnt = spans.Attribute("ColCount");
        XAttribute cw = spans.Attribute("ColWidth");
        XAttribute rh = spans.Attribute("RowHeight");

        
        XAttribute vExp = spans.Attribute("ExpressionForReadOnly");

        // An attribute's Value is never null, so these tests only check that the attribute is
        // present; a non-numeric value makes int.Parse throw, and nothing here catches it.
        if (rcnt != null && rcnt.Value != null)
          vm.RowCount = int.Parse(rcnt.Value);
        if (ccnt != null && ccnt.Value != null)
          vm.ColCount = int.Parse(ccnt.Value);
        if (cw != null && cw.Value != null)
          vm.ColWidth = int.Parse(cw.Value);
        if (rh != null && rh.Value != null)
          vm.RowHeight = int.Parse(rh.Value);
        if (vExp != null && vExp.Value != null)
          vm.ExpressionForReadOnly = vExp.Value.Trim();

        // An unrecognised value leaves vm.TabOrder unchanged.
        switch (spans.Attribute("TabOrder").Value)
        {
          case "ColumnDesignOrder":
            vm.TabOrder = TabOrder.ColumnDesignOrder;
            break;

          case "DisplayOrderXBeforeY":
            vm.TabOrder = TabOrder.DisplayOrderXBeforeY;
            break;

          case "DisplayOrderYBeforeX":
            vm.TabOrder = TabOrder.DisplayOrderYBeforeX;
            break;
        }

        // Parse tagged values
        ParseTaggedValues(spans, vm);

        // Nestings, variables and validations are parsed only inside this block, so without a span
        // class and name none of them exist.
        if (spancl != null && spanName != null)
        {
          // The handle is created first and stored on the class.
          RootedHandle h = aViewDataCreator.CreateHandle(vm, spanName.Value);
          // Classes are keyed by name, and nestings are added under their own names in the same
          // dictionary.
          vm.AllViewModelClasses.Add(spanName.Value,
                                     new ViewModelClass(vm)
                                     {
                                       Identity = spans.Attribute("id").Value,
                                       IClass = spancl,
                                       Name = spanName.Value,
                                       ColumnsElem = columns,
                                       Handle = h,
                                       SpanOrNestingElem = spans
                                     });

          if (spanVariables != null)
          {
            // Each variable element needs the Name, TypeName, InitialValue and UserData
            // attributes.
            foreach (XElement el in spanVariables.Elements())
            {
              string name = el.Attribute("Name").Value;
              string typeName = el.Attribute("TypeName").Value;
              string initialValue = el.Attribute("InitialValue").Value;
              string userData = el.Attribute("UserData").Value;
              ViewModelVariable v = new ViewModelVariable(vm) { 
                Name = name, TypeName = typeName, InitialValue = initialValue, UserData = userData 
              };

              ParseTaggedValues(el, v);
              vm.ViewModelVariables.Add(v);
            }
          }

          if (spanValidations != null)
          {
            foreach (XElement el in spanValidations.Elements())
            {
              string name = el.Attribute("Name").Value;
              string expression = el.Attribute("Expression").Value;
              string message = el.Attribute("Message").Value;

              ViewModelValidation v = new ViewModelValidation(vm) { 
                Name = name, Expression = expression, Message = message 
              };

              ParseTaggedValues(el, v);
              // Validations are keyed by their Name.
              vm.ViewModelValidations.Add(v.Name, v);
              XElement validatesCols = el.Element("ValidatesColumns");

              if (validatesCols != null)
              {
                foreach (XElement colref in validatesCols.Elements())
                {
                  // Only the idref strings are recorded here, because no column objects exist yet
                  // at this point.
                  v.AddColumnIdRef(colref.Attribute("idref").Value);
                }
              }

            }
          }




          XElement nestings = spans.Element("Nesting");

          if (nestings != null)
          {
            foreach (XNode xdonest in nestings.Nodes())
            {
              // The cast expects every child node of Nesting to be an element.
              XElement xnest = (XElement)xdonest;
              IClassifier nestcl = LookUpClassfierFromNodeWithClass(xnest);
              XAttribute nestName = xnest.Attribute("Name");
              columns = xnest.Element("OwnedColumns");

              XAttribute UsedForSeekerColumns_attr = xnest.Attribute("UsedForSeekerColumns");
              bool UsedForSeekerColumns = false;

              if (UsedForSeekerColumns_attr != null)
              {
                // Matching is case-insensitive, so "True" and "TRUE" also count.
                UsedForSeekerColumns = (UsedForSeekerColumns_attr.Value.ToLower() == "true");
              }

              // A nesting without a Name or an OwnedColumns element is skipped.
              if (nestName != null && columns != null)
              {
                RootedHandle hh;
                // Seeker nestings get no handle, which is why CreateDataAndUI skips them.
                if (UsedForSeekerColumns)
                  hh = null;
                else
                  hh = aViewDataCreator.CreateHandle(vm, nestName.Value);

                ViewModelClass vmc = new ViewModelClass(vm)
                {
                  Identity = spans.Attribute("id").Value,
                  IClass = nestcl,
                  Name = nestName.Value,
                  ColumnsElem = columns,
                  Handle = hh,
                  SpanOrNestingElem = xnest,
                  UsedForSeekerColumns = UsedForSeekerColumns
                };

                // Tagged values for the nesting come from its own element.
                ParseTaggedValues(xnest, vmc);

                vm.AllViewModelClasses.Add(nestName.Value, vmc);

                // Each opt-in action is recorded by the idref of the first child of its
                // AbstractAction element.
                XElement AutoActionsNestings = xnest.Element("OptInActionInNesting");
                if (AutoActionsNestings != null)
                {
                  foreach (XElement AAtNestingCollection in AutoActionsNestings.Elements())
                  {
                    XElement AbstractAction = AAtNestingCollection.Element("AbstractAction");
                    if (AbstractAction != null)
                    {
                      XElement AAnest = AbstractAction.Elements().First();
                      if (AAnest != null && AAnest.Attribute("idref") != null)
                      {
                        vmc.AddOptInActionIdentity(AAnest.Attribute("idref").Value);
                      }
                    }
                  }
                }
              }
            }
          }
        }

        // Builds columns for every class only after all classes exist, so a ReferedNesting can
        // name a nesting in any position.
        foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values)
        {
          ViewModelClass vmccc = vmc;
          // Tracks column names within one class, both to reject duplicates and to resolve
          // pick-list names afterwards.
          Dictionary<string, ViewModelColumn> vmc_cols = new Dictionary<string, ViewModelColumn>();
          if (vmccc.ColumnsElem != null)
          {
            foreach (XElement el in vmccc.ColumnsElem.Elements("Column"))
            {
              // Each column has its own try block; a failure writes to Debug and drops the rest of
              // that column's setup.
              try
              {
                ViewModelColumn vmcc = new ViewModelColumn(vmccc);
                // Spans are clamped to at least 1, so a ColSpan of "0" becomes 1.
                vmcc.ColSpan = Math.Max(1, int.Parse(el.Attribute("ColSpan").Value));
                vmcc.Identity = el.Attribute("id").Value;
                vmcc.RowSpan = Math.Max(1, int.Parse(el.Attribute("RowSpan").Value));
                vmcc.XPos = int.Parse(el.Attribute("XPos").Value);
                vmcc.YPos = int.Parse(el.Attribute("YPos").Value);
                // ColSpan, id, RowSpan, XPos, YPos and IsAction are required; a missing one throws
                // before the column is added.
                vmcc.IsAction = (el.Attribute("IsAction").Value.ToLower() == "true");

                if (vmcc.IsAction)
                {
                  XElement actionToExec = el.Element("ActionToExecute");
                  if (actionToExec != null)
                  {
                    if (actionToExec.Elements().Count() > 0)
                    {
                      XElement abstractAction2 = actionToExec.Elements().First();
                      // The action records the idref of the first child of ActionToExecute.
                      vmcc.AbstractActionIdRef = abstractAction2.Attribute("idref").Value;
                    }
                  }
                }

                vmcc.Name = el.Attribute("Name").Value;
                vmcc.IsStatic = (el.Attribute("IsStatic").Value.ToLower() == "true");
                vmcc.ExpressionForReadOnly = el.Attribute("ExpressionForReadOnly").Value;
                vmcc.ExpressionForVisible = el.Attribute("ExpressionForVisible").Value;
                vmcc.PresentationString = el.Attribute("PresentationString").Value;

                // Handle suggest default presentation string  (- same as columnname but can be changed).
                if (vmcc.PresentationString == "<Name>")
                {
                  // The "<Name>" placeholder stands for the column's name; HasDefaultName records
                  // that the substitution happened.
                  vmcc.PresentationString = vmcc.Name;
                  vmcc.HasDefaultName = true;
                }

                vmcc.Expression = el.Attribute("Expression").Value;
                if (el.Attribute("PresentationStringColSpan").Value != null)
                  vmcc.PresentationStringColSpan = int.Parse(el.Attribute("PresentationStringColSpan").Value);
                if (el.Attribute("StyleRef").Value != null)
                  vmcc.StyleRef = el.Attribute("StyleRef").Value;

                // When StyleRefIsExpression is "true", the StyleRef text moves to
                // StyleRefExpression and StyleRef is emptied.
                if (el.Attribute("StyleRefIsExpression") != null &&
                    el.Attribute("StyleRefIsExpression").Value != null &&
                    el.Attribute("StyleRefIsExpression").Value.ToLower() == "true")
                {
                  vmcc.StyleRefExpression = vmcc.StyleRef;
                  vmcc.StyleRef = "";
                }

                // ContentOverride stays at its default unless the attribute says "true" in any
                // letter case.
                if (el.Attribute("ContentOverride") != null && el.Attribute("ContentOverride").Value != null && el.Attribute("ContentOverride").Value.ToLower() == "true")
                  vmcc.ContentOverride = true;

                // A column with an empty name, or with a name already used in this class, is
                // dropped; the first column with a given name wins.
                if (vmcc.Name == "" || vmc_cols.ContainsKey(vmcc.Name))
                {
                  // Skip
                  continue;
                }
                else
                {
                  vmc_cols.Add(vmcc.Name, vmcc);
                  vmccc.Columns.Add(vmcc);
                }

                ParseTaggedValues(el, vmcc);
                // Rule connections are made only after the column is in Columns.
                vm.ColumnAndRuleConnections(vmcc);

                try
                {
                  // The defaults are set before parsing, so a missing ColSpanWhenInGrid leaves 1,
                  // and since it throws first, NullRowMode stays None even when present.
                  vmcc.ColSpanWhenInGrid = 1;

                  vmcc.NullRowMode = NullRowMode.None;

                  vmcc.ColSpanWhenInGrid = int.Parse(el.Attribute("ColSpanWhenInGrid").Value);

                  switch (el.Attribute("NullRowMode").Value)
                  {
                    case "None":
                      vmcc.NullRowMode = NullRowMode.None;
                      break;

                    case "First":
                      vmcc.NullRowMode = NullRowMode.First;
                      break;

                    case "Last":
                      vmcc.NullRowMode = NullRowMode.Last;
                      break;
                  }
                }
                catch { }

                // Links both ways: the column's DetailAssociation is the nested class and the
                // nested class's RootColumn is the column; an unknown nesting name is ignored, and
                // if several columns name one nesting, the last one wins.
                XElement refnested = el.Element("ReferedNesting");
                if (refnested != null)
                {
                  XElement Nesting = refnested.Element("Nesting");
                  if (Nesting != null && Nesting.Attribute("Name") != null)
                  {
                    if (vm.AllViewModelClasses.ContainsKey(Nesting.Attribute("Name").Value))
                    {
                      ViewModelClass nestedv = vm.AllViewModelClasses[Nesting.Attribute("Name").Value];
                      if (nestedv != null)
                      {
                        vmcc.DetailAssociation = nestedv;
                        nestedv.RootColumn = vmcc;
                      }
                    }
                  }
                }

                XElement picklist = el.Element("ColumnForPickList");

                if (picklist != null)
                {
                  XElement column = picklist.Element("Column");
                  if (column != null && column.Attribute("Name") != null)
                  {
                    // Only the name is stored; it is resolved below once every column of the class
                    // exists, so the source column may come later in the XML.
                    vmcc.ColumnForPickListName = column.Attribute("Name").Value;
                  }
                }
              }
              catch (Exception e)
              {
                Debug.WriteLine(e.Message);
              }
            }
          }

          // The pick-list name must belong to a column of the same class; otherwise the indexer
          // throws KeyNotFoundException, and nothing here catches it.
          foreach (ViewModelColumn vmcc in vmc_cols.Values)
          {
            if (vmcc.ColumnForPickListName != null && vmcc.ColumnForPickListName != "")
            {
              vmcc.ColumnForPickList = vmc_cols[vmcc.ColumnForPickListName];
              // Marks the source column so it is left out of UI creation, and flags a nested class
              // behind it as a pick list so that it gets no grid.
              vmcc.ColumnForPickList.ColumnUsedForPickList = true;
              vmcc.ColumnForPickList.PickListForColumn = vmcc;

              if (vmcc.ColumnForPickList.DetailAssociation != null)
              {
                vmcc.ColumnForPickList.DetailAssociation.ClassIsPickList = true;
              }
            }
          }
        }
        // Types each expression only after every class and column exists.
        foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values)
        {
          ViewModelClass vmcc = vmc;
          foreach (ViewModelColumn viewColumn in vmcc.Columns)
          {
            ViewModelColumn vmcvc = viewColumn;

            try
            {
              // The reset to null leaves action columns untyped, which keeps them out of the
              // simple and combobox UI branches.
              vmcvc.ExpressionResultType = null;
              if (!vmcvc.IsAction)
              {
                // Each expression is typed against the owning class's derived type and the view
                // model's external variables.
                IClassifier dt = vmcvc.OwningDisplayClass.GetDerivedType(_tss.StaticEcoServices);
                vmcvc.ExpressionResultType = _tss.StaticEcoServices.GetEcoService<IOclTypeService>().ExpressionType(vmcvc.Expression, dt, false, vm.GetIExternalVariableList());
                vmcvc.ExpressionResultIsImmutable = _tss.StaticEcoServices.GetEcoService<IOclTypeService>().ExpressionIsReadOnly(vmcvc.Expression, dt, false, vm.GetIExternalVariableList());
                IStructuralFeature modelInfo = _tss.StaticEcoServices.GetEcoService<IOclTypeService>().ExpressionModelInfo(vmcvc.Expression, dt, false, vm.GetIExternalVariableList());
                vmcvc.ModelInfo = modelInfo;
                // AllowNull is true only when the expression resolves to an attribute that allows
                // null; any other model element gives false.
                vmcvc.AllowNull = (modelInfo is IAttribute && (modelInfo as IAttribute).AllowNull);
              }

              // A collection result behind a nesting link makes the nested class display as a
              // grid.
              if (vmcvc.ExpressionResultType != null && vmcvc.DetailAssociation != null && vmcvc.ExpressionResultType.ClassifierType == ClassifierType.Collection)
              {
                vmcvc.DetailAssociation.DisplayAsGrid = true;
              }

              if (vmcvc.ExpressionResultType != null && vmcvc.ExpressionResultType.ClassifierType == ClassifierType.Collection)
                vmcvc.IsCollection = true;

              // Called for each column, actions included; errors here are only written to Debug.
              CreateReadOnlyHandleColumns(vmcvc);
            }
            catch (Exception e)
            {
              Debug.WriteLine(e.Message);
            }
          }

        }

        // RowCount and ColCount only grow, so each covers every positioned column: for example,
        // YPos 4 with RowSpan 2 raises RowCount to at least 6.
        foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values)
        {
          ViewModelClass vmcc = vmc;
          foreach (ViewModelColumn vmcvc in vmcc.Columns)
          {
            ViewModelColumn cc = vmcvc;
            if (cc.HasDisplayPosition())
            {
              if (vm.RowCount < cc.YPos + cc.RowSpan)
                vm.RowCount = cc.YPos + cc.RowSpan;

              if (vm.ColCount < cc.XPos + cc.ColSpan)
                vm.ColCount = cc.XPos + cc.ColSpan;
            }
          }
        }
      }

      // Finally ValidationHandle are populated here.
      vm.PopulateValidationHandle();
    }

    private void ParseTaggedValues(XElement el, ViewModelElement vme)
    {
      // Replaces any tagged values the element already held.
      vme.TaggedValues = ViewModelParseHelper.TaggedValueParse(el);
    }
    #endregion XMLparse

    /// <summary>
    /// Returns null when the element has no Class child; otherwise it looks up the inner Class
    /// element by idref and falls back to its Name.
    /// </summary>
    private IClassifier LookUpClassfierFromNodeWithClass(XElement spanelem)
    {

      XElement classn = spanelem.Element("Class");
      if (classn != null)
      {
        XElement classref = classn.Element("Class");
        string classid = classref.Attribute("idref").Value;

        // Looking up by id first lets a renamed class still resolve; the name is only used when
        // the id lookup returns null.
        IClassifier cls = _tss.TypeSystem.GetClassById(classid);
        if (cls == null)
        {
          string classname = classref.Attribute("Name").Value;
          cls = _tss.TypeSystem.GetClassifierByName(classname);
        }

        return cls;
      }
      else
        return null;
    }

    /// <summary>
    /// Returns "" when the root is not a Span or has no Name, and needs no type system.
    /// </summary>
    public string GetViewModelName()
    {
      XElement spans = _xdoc.Element("Span");
      if (spans == null || spans.Attribute("Name") == null)
        return "";

      return spans.Attribute("Name").Value;
    }

    public string GetViewModelTypeName()
    {
      XElement spans = _xdoc.Element("Span");
      if (spans != null &&
         spans.Element("Class") != null &&
         spans.Element("Class").Element("Class") != null &&
         spans.Element("Class").Element("Class").Attribute("Name") != null)
        return spans.Element("Class").Element("Class").Attribute("Name").Value;

      return "";
    }
  }
}
