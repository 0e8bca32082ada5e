/*
 * Hosts floating windows on a canvas, where the user can drag, resize and stack them, and loads
 * skins that replace a whole resource dictionary. Skin names come from .xaml files in
 * PathToStyles, or from a Styles.xml manifest if that fails. BuildSkinsMenu turns them into menu
 * items whose clicks reach ApplySkin, which writes either the application's resources or those of
 * a chosen element. GetNewWindow creates a window at a staggered offset and wires its mouse events
 * to the shared drag state, and AddWindow makes it tracked and visible. A modal stack decides
 * which tracked window stays enabled, and a registry keeps one window per root object and view
 * model name.
 */
using Eco.Services;
using Eco.ViewModel.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Input;
using System.Security.Permissions;
using System.Xml.Linq;
using System.IO;
using System.Diagnostics;
using Eco.Handles;
using Eco.ObjectRepresentation;

namespace WECPOFLogic
{
    public class WECPOFWindowEnvironment : Canvas
    {
        /// <summary>
        /// Bound in BuildSkinsMenu to ChangeSkin, which expects the command parameter to be a
        /// relative URI string of a resource dictionary.
        /// </summary>
        public static readonly RoutedCommand ChangeSkinCommand = new RoutedCommand("ChangeSkinCommand", typeof(WECPOFWindowEnvironment));

        /// <summary>
        /// Drag state shared by every window's mouse handlers, set on mouse down and cleared on
        /// mouse up; the position is in the pressed window's own coordinates and the size is the
        /// size at press time, so resizing is computed from the start values rather than
        /// accumulated.
        /// </summary>
        WECPOFWin _currentlyMovedWin = null;
        Point _mouseDownPos = new Point();
        double _currentlyMovedWinWidth = 0d, _currentlyMovedWinHeight = 0d;
        Dictionary<string, ResourceDictionary> _skinDictionaries = new Dictionary<string, ResourceDictionary>();
        
        /// <summary>
        /// True only when the press began in the bottom-right 20 by 20 corner of the window.
        /// </summary>
        bool _resize = false;
        /// <summary>
        /// Maps a skin's display name to its file name; ApplySkin casts the value to string.
        /// </summary>
        Dictionary<string, object> _skins = new Dictionary<string, object>();
        List<WECPOFWin> _windows = new List<WECPOFWin>();
        /// <summary>
        /// The last entry is the only window left enabled while the stack is not empty.
        /// </summary>
        List<WECPOFWin> _modalwindowsstack = new List<WECPOFWin>();


        /// <summary>
        /// Offsets for new windows, each 20 right and down of the previous one. When a window
        /// overflows the parent, y restarts at 20 and x at _xStaffleBig times 20, with the
        /// multiplier growing on each wrap, so the first wrap gives x 20 and the second gives x 40.
        /// </summary>
        int _xStaffle = 0;
        int _yStaffle = 0;
        int _xStaffleBig = 1;

        public WECPOFWindowEnvironment()
        {
            // A resource reference rather than a fixed value, so the background follows whichever
            // skin is loaded later.
            SetResourceReference(BackgroundProperty, "WECPOFWindowEnvironmentBackgroundBrush");
        }

        void ChangeSkin(object sender, ExecutedRoutedEventArgs e)
        {
            ResourceDictionary st = new ResourceDictionary();
            // Unlike ApplySkin, this always replaces the application's resources and ignores the
            // style target.
            st.MergedDictionaries.Add(Application.LoadComponent(new Uri(e.Parameter as string, UriKind.Relative)) as ResourceDictionary);
            Application.Current.Resources = st;
        }
        void ChangeSkinEnabled(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        public void ApplyFirstStyle()
        {
            // Uses the first key in the dictionary's enumeration order; with no skins loaded
            // nothing changes.
            if (_skins.Count > 0)
            {
                ApplySkin(_skins.Keys.ToArray<string>()[0]);
            }
        }

        public void ApplySkin(string skinname)
        {
            ResourceDictionary st = new ResourceDictionary();
            object skinFile;
            
            // An unknown name is treated as a file name itself. The menu items pass file names,
            // not keys, so for "Dark.xaml" the lookup misses and "Dark.xaml" is used directly.
            if (!_skins.TryGetValue(skinname, out skinFile))
            { skinFile = skinname; }
            try
            {
                // A failed demand, a null PathToStyles or a failed component load all land in the
                // catch below. That catch retries with an absolute URI joined by "/" and returns
                // without touching any resources if the retry also fails.
                FileIOPermission perm = new FileIOPermission(PermissionState.Unrestricted);
                perm.Demand();
                // The separator follows the style of the configured path, so a Windows folder path
                // gets a backslash.
                string delimiter = "/"; if (PathToStyles.Contains("\\")) { delimiter = "\\"; }
                st.MergedDictionaries.Add(Application.LoadComponent(new Uri(PathToStyles + delimiter + (string)skinFile, UriKind.Relative)) as ResourceDictionary);
            }
            catch { try { st = new ResourceDictionary { Source = new Uri(PathToStyles + "/" + (string)skinFile, UriKind.Absolute) }; }catch { return; } }
            // The whole dictionary is replaced, not merged, so anything previously held in those
            // resources is dropped.
            if (_resourcetarget == null) Application.Current.Resources = st;
            else 
            {
                _resourcetarget.Resources = st;
            }
        }

        void skin_Click(object sender, RoutedEventArgs e)
        {
            // The parameter is the skin's file name that BuildSkinsMenu stored from _skins.
            string name = (sender as MenuItem).CommandParameter as string;
            ApplySkin(name);
        }

        public Dictionary<string, ResourceDictionary> SkinDictionaries
        {
            get { return _skinDictionaries; } 
        }

        public void BuildSkinsMenu(MenuItem ChangeSkinMenu)
        {
            // Each call adds another binding and reloads skins into the same dictionary.
            CommandBindings.Add(new CommandBinding(ChangeSkinCommand, ChangeSkin, ChangeSkinEnabled));
            InitSkins();
            //assumed that there is only one, base, style dictionary in application.resources !

            foreach (string nm in _skins.Keys)
            {
                // One item per loaded skin, labelled with its name.
                MenuItem mi = new MenuItem();
                mi.Header = nm;
                mi.CommandParameter = _skins[nm];
                mi.Click += new RoutedEventHandler(skin_Click);
                ChangeSkinMenu.Items.Add(mi);
            }
        }
        public Dictionary<string, object> Skins
        {
            get { return _skins; }
        }

        /// <summary>
        /// Must be set before InitSkins or ApplySkin; it is used both as a folder path and as the
        /// base of a URI.
        /// </summary>
        public string PathToStyles
        {
            get; set;
        }

        public void InitSkins()
        {
            try
            {
                // If unrestricted file access is refused, the SecurityException sends loading to
                // the manifest instead. Missing folder access and other IO errors take the same
                // route.
                FileIOPermission perm = new FileIOPermission(PermissionState.Unrestricted);
                perm.Demand();
                if (Directory.Exists(PathToStyles))
                {
                    string[] files = Directory.GetFiles(PathToStyles);
                    foreach (string fn in files)
                    {
                        FileInfo fii = new FileInfo(fn);
                        // The extension is compared case-insensitively, so "Blue.XAML" counts.
                        if (string.Compare(fii.Extension, ".xaml", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            // The key is the name up to the first dot, so "Dark.Blue.xaml" becomes
                            // "Dark". Two files with the same prefix make Add throw, which leaves
                            // the entries already added and falls through to the manifest.
                            _skins.Add(fii.Name.Remove(fii.Name.IndexOf(".")), fii.Name);
                        }
                    }
                }
            }
            catch
            {
                //try to read styles from module folder
                InitSkinsFromManifest();
            }
        }

        private void InitSkinsFromManifest()
        {
            try
            {
                // Reads Styles.xml next to the application's origin. Each child of the root needs
                // Name and File attributes. Any error, such as a missing attribute or a duplicate
                // name, stops the loop and is swallowed, so the skins read before it stay and the
                // list may end up empty.
                StreamResourceInfo sr = Application.GetRemoteStream(new Uri("pack://siteoforigin:,,,/Styles.xml", UriKind.Absolute));
                StreamReader fs = new StreamReader(sr.Stream);
                XDocument xd = XDocument.Load(fs);
                if (xd != null && xd.Root != null)
                {
                    foreach (XElement xe in xd.Root.Elements())
                    {
                        _skins.Add(xe.Attribute("Name").Value, xe.Attribute("File").Value);
                    }

                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// The sender is the window itself, as GetNewWindow attaches this handler, so cp is in that
        /// window's coordinates.
        /// </summary>
        void WECPOFWindowEnvironment_MouseMove(object sender, MouseEventArgs e)
        {
            if (_currentlyMovedWin != null && IsLeftButtonPressed(e))
            {
                Point cp = e.GetPosition(sender as FrameworkElement);
                
                if (_resize)
                {
                    // New size is the start size plus the cursor's travel. A press at (190,140) on
                    // a 200 by 150 window, followed by a move to (210,160), gives 220 by 170.
                    _currentlyMovedWin.Width = _currentlyMovedWinWidth - (_mouseDownPos.X - cp.X);
                    _currentlyMovedWin.Height = _currentlyMovedWinHeight - (_mouseDownPos.Y - cp.Y);
                }
                else
                {
                    // Moving only starts from a press in the top 30 units of the window, its title
                    // area.
                    if (_mouseDownPos.Y < 30)
                    {
                        if (!(_currentlyMovedWin.RenderTransform is TranslateTransform))
                        {
                            _currentlyMovedWin.RenderTransform = new TranslateTransform();
                        }
                        TranslateTransform tt = _currentlyMovedWin.RenderTransform as TranslateTransform;
                        // The position is measured in coordinates that move with the window.
                        // Shifting by the cursor's offset from the grab point puts the grab point
                        // back under the cursor: grabbed at (50,10) and now at (60,15), the window
                        // moves by (10,5).
                        tt.X -= _mouseDownPos.X - cp.X;
                        tt.Y -= _mouseDownPos.Y - cp.Y;
                        // Keeps at least 30 units of the window right of and below the origin, so
                        // it cannot be dragged fully off the left or top.
                        if (tt.X + _currentlyMovedWin.ActualWidth < 30) tt.X = -_currentlyMovedWin.ActualWidth + 30;
                        if (tt.Y + _currentlyMovedWin.ActualHeight < 30) tt.Y = -_currentlyMovedWin.ActualHeight + 30;
                    }
                }
            }
        }

        private bool IsLeftButtonPressed(MouseEventArgs e)
        {
            return e.LeftButton == MouseButtonState.Pressed;
        }

        void WECPOFWindowEnvironment_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GenericWPFSLMousedown(sender, e);
        }
        void WECPOFWindowEnvironment_MouseUp(object sender, MouseButtonEventArgs e)
        {
            GenericWPFSLMouseup(sender, e);
        }
        /// <summary>
        /// Disabled windows, which are those behind a modal one, ignore presses.
        /// </summary>
        internal void GenericWPFSLMousedown(object sender, MouseButtonEventArgs e)
        {
            if (sender is WECPOFWin && (sender as WECPOFWin).IsEnabled)
            {
                _resize = false;
                _mouseDownPos = e.GetPosition(sender as FrameworkElement);
                _currentlyMovedWin = sender as WECPOFWin;
                _currentlyMovedWinWidth = _currentlyMovedWin.ActualWidth;
                _currentlyMovedWinHeight = _currentlyMovedWin.ActualHeight;
                // Removing and re-adding moves the window to the end of Children, so it draws on
                // top.
                Children.Remove(_currentlyMovedWin);
                Children.Add(_currentlyMovedWin);
                // Capture keeps move and up events arriving at this window when a fast drag leaves
                // its bounds.
                _currentlyMovedWin.CaptureMouse();
                Debug.WriteLine("Line brought to front" + _currentlyMovedWin.ViewModelName);
                if ((_mouseDownPos.Y > _currentlyMovedWinHeight - 20) && (_mouseDownPos.X > _currentlyMovedWinWidth - 20))
                {
                    _resize = true;
                }
            }
        }
        /// <summary>
        /// Any release ends the drag, whichever element raised it.
        /// </summary>
        internal void GenericWPFSLMouseup(object sender, MouseButtonEventArgs e)
        {
            if (_currentlyMovedWin != null)
                _currentlyMovedWin.ReleaseMouseCapture();
            _currentlyMovedWin = null;
        }
        /// <summary>
        /// Only windows added here take part in the modal enabling in DisableAllButModal.
        /// </summary>
        internal void AddWindow(WECPOFWin wpw)
        {
            _windows.Add(wpw);
            Children.Add(wpw);
        }
        internal WECPOFWin GetNewReportWindow(EcoSpace es, string viewmodel, string nameofreport)
        {
            WECPOFWin nw = GetNewWindow(es, viewmodel);
            nw.SetReport(nameofreport);
            return nw;
        }
        internal WECPOFWin GetNewWindow(EcoSpace es, string p)
        {
            WECPOFWin nw = new WECPOFWin(es, p, this);
            _yStaffle += 20;
            _xStaffle += 20;
            // The transform is set before the overflow check below, so a reset of the offsets only
            // affects the next window.
            nw.RenderTransform = new TranslateTransform(_xStaffle, _yStaffle);
            // An unbounded measure yields the window's natural DesiredSize before any layout pass.
            nw.Measure(new Size(double.MaxValue, double.MaxValue));
            FrameworkElement parent = Parent as FrameworkElement;
            if (parent != null)
            {
                if (_yStaffle + nw.DesiredSize.Height > parent.ActualHeight) _yStaffle = 20;
                if (_xStaffle + nw.DesiredSize.Width > parent.ActualWidth) { _xStaffle = _xStaffleBig * 20; _xStaffleBig++; }
            }
            
            nw.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            nw.MouseDown += new MouseButtonEventHandler(WECPOFWindowEnvironment_MouseDown);
            nw.MouseUp += WECPOFWindowEnvironment_MouseUp;
            nw.MouseMove += new MouseEventHandler(WECPOFWindowEnvironment_MouseMove);
            return nw;
        }

        internal void wpw_OnContextMenuPopulate(object sender, OnViewModelActionPopulateEventArgs e)
        {
            // Hides the automatic form entry from the windows' context menus.
            e.AddAutoFormAction = false;
        }

        /// <summary>
        /// The window leaves every list before the enabled state is recomputed. Closing a modal
        /// window therefore re-enables the one beneath it, or all windows when the stack becomes
        /// empty.
        /// </summary>
        internal void WindowIsClosing(WECPOFWin wECPOFWin)
        {
            //remove from open windows collection
            _windows.Remove(wECPOFWin);
            if (_modalwindowsstack.Contains(wECPOFWin))
            {
                _modalwindowsstack.Remove(wECPOFWin);
            }
            //close control as such!
            Children.Remove(wECPOFWin);
            UnRegisterRootedWindow(wECPOFWin.GetRoot(), wECPOFWin);
            DisableAllButModal();
            FocusTop();
        }

        private void FocusTop()
        {
            // The last child is the topmost, since BringToFront and mouse down move windows to the
            // end.
            if (Children.Count > 0) Children[Children.Count - 1].Focus();
            else Focus();
        }

        internal void EnterModalState(WECPOFWin wECPOFWin, ActionInfoToUseOnOk actionExecuteOnOk)
        {
            // Nested modals stack, and only the most recent one stays enabled.
            _modalwindowsstack.Add(wECPOFWin);
            wECPOFWin.EnterModalState(actionExecuteOnOk);
            DisableAllButModal();    
        }

        /// <summary>
        /// Windows shown in Children but never passed to AddWindow are not enabled or disabled
        /// here.
        /// </summary>
        private void DisableAllButModal()
        {
            WECPOFWin getFocus = null;
            if (_modalwindowsstack.Count > 0) getFocus = _modalwindowsstack[_modalwindowsstack.Count - 1];
            foreach (WECPOFWin win in _windows)
            {

                if (getFocus == null || getFocus == win) win.IsEnabled = true;
                else if (win != getFocus) win.IsEnabled = false;
            }
            if (getFocus != null)
            {
                BringToFront(getFocus);
            }
        }

        public void BringToFront(WECPOFWin win)
        {
            // Also adds the window if it was not yet a child.
            Children.Remove(win);
            Children.Add(win);
            win.Focus();
        }

        internal void ExecuteModalOkAction(WECPOFWin wECPOFWin, ActionInfoToUseOnOk ActionExecuteOnOk)
        {
            // Gathers the modal window's external variables under the prefix "vModalResult_", so
            // "Selected" becomes "vModalResult_Selected". It then adds the action's own variables
            // under their names and evaluates the after-ok expression with them, against the
            // action's root or null.
            EcoSpace es = wECPOFWin.GetEcoSpace();
            IExternalVariableList ivl = wECPOFWin.ViewModelUC.ViewModel.GetIExternalVariableList();

            IModifiableVariableList mvl = EcoServiceHelper.GetVariableFactoryService(es).CreateVariableList();
            foreach(IExternalVariable evr in ivl)
            {
                IElement element = EcoServiceHelper.GetVariableFactoryService(es).CreateVariable(evr.StaticUmlType);
                mvl.Add("vModalResult_" + evr.Name, element);
                try
                {
                    // A failed copy only shows a message and leaves that variable unassigned,
                    // while a failure among the action's variables below propagates.
                    element.Assign(evr.Element);
                }
                catch (Exception eee)
                {
                    System.Windows.MessageBox.Show("Currently we have a limitation on Tuple types Assign implementation " + eee.Message);
                }
            }
            if (ActionExecuteOnOk.Variables!=null)
            {
                foreach (IExternalVariable evr in ActionExecuteOnOk.Variables)
                {
                    IElement element = EcoServiceHelper.GetVariableFactoryService(es).CreateVariable(evr.StaticUmlType);
                    mvl.Add(evr.Name, element);
                    element.Assign(evr.Element);
                }
            }
            // With no expression the gathered variables go unused.
            if (!string.IsNullOrEmpty(ActionExecuteOnOk.AbstractAction.ViewModelExecuteExpressionAfterModalOk))
            {
                EcoServiceHelper.GetActionLanguageService(es).Evaluate(ActionExecuteOnOk.Root?.AsIObject(), ActionExecuteOnOk.AbstractAction.ViewModelExecuteExpressionAfterModalOk, mvl);
            }
        }
        internal class EcoObjectWindowTuple
        {
            internal IEcoObject obj;
            internal WECPOFWin win;
        }
        /// <summary>
        /// Holds at most one window per root object, compared by reference, and view model name, as
        /// enforced by RegisterRootedWindow.
        /// </summary>
        List<EcoObjectWindowTuple> _rootedwindows = new List<EcoObjectWindowTuple>();
        public void UnRegisterRootedWindow(IEcoObject viewmodelroot, WECPOFWin wpw)
        {
            // Iterates a copy so entries can be removed during the loop. Every entry with the same
            // root and view model name is removed, whichever window it holds.
            foreach (EcoObjectWindowTuple eow in _rootedwindows.ToArray())
            {
                if (ReferenceEquals(eow.obj, viewmodelroot) && eow.win.ViewModelName==wpw.ViewModelName)
                {
                    _rootedwindows.Remove(eow);
                }
            }
        }
        /// <summary>
        /// On a match the existing window is returned and nothing is added; otherwise the new
        /// window is registered and null is returned.
        /// </summary>
        public void RegisterRootedWindow(IEcoObject viewmodelroot, WECPOFWin wpw, out WECPOFWin existingInstance)
        {
            foreach (EcoObjectWindowTuple eow in _rootedwindows)
            {
                if (ReferenceEquals(eow.obj, viewmodelroot) && eow.win.ViewModelName == wpw.ViewModelName)
                {
                    existingInstance = eow.win;
                    return;
                }
            }
            _rootedwindows.Add(new EcoObjectWindowTuple { obj = viewmodelroot, win = wpw });
            existingInstance = null;
        }

        public void ReplaceFirstAndBringSecondForward(WECPOFWin wpw, WECPOFWin existingInstance)
        {
            // Closing unregisters by root and view model name, which can also remove the existing
            // instance's entry, so that entry is added back before the instance is raised.
            WindowIsClosing(wpw);
            _rootedwindows.Add(new EcoObjectWindowTuple { obj = existingInstance.GetRoot(), win = existingInstance });
            BringToFront(existingInstance);
        }

        public MenuHandling MenuHandling
        {
            get
            {
                return _MenuHandling;
            }
        }

        public void InstallMenuHandling(MenuHandling menuHandling)
        {
            _MenuHandling = menuHandling;
        }

        private MenuHandling _MenuHandling;

        /// <summary>
        /// Once set, ApplySkin and CurrentStyleDict use this element's resources instead of the
        /// application's.
        /// </summary>
        public void ResourceDictionaryTargetForStyles(FrameworkElement resourcetarget)
        {
            this._resourcetarget = resourcetarget;
        }

        private FrameworkElement _resourcetarget;

        /// <summary>
        /// Returns the dictionary ApplySkin writes to, which ChangeSkin bypasses whenever a target
        /// is set.
        /// </summary>
        public ResourceDictionary CurrentStyleDict
        {
            get
            {
                if (_resourcetarget == null) return Application.Current.Resources;
                else return _resourcetarget.Resources;
            }
        }

    }
}
