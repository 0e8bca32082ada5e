/*
 * Builds WPF main menus and context menus from the action definitions of an ECO application, and
 * routes the resulting commands back into action execution. Actions are sorted by a padded
 * composite key and grouped into a MenuList tree by their slash-separated submenu path. That tree
 * becomes nested MenuItems whose WecpofCommands are bound, with optional key gestures, through
 * CommandBindings on an anchor element. Running a command either performs a framework operation
 * (save, undo, redo, refresh, exit) or evaluates action-language expressions and opens view-model
 * or report windows. A one-second timer opens a fresh undo block whenever the current one holds
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Eco.Handles;
using Eco.ViewModel.Runtime;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Actions.Runtime;
using Eco.Services;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows;
using System.Linq;

namespace WECPOFLogic
{

    public partial class MenuHandling
    {
        /// <summary>
        /// The EcoSpace is fixed at construction; when it is null or inactive, the command handlers
        /// and the undo timer skip their work.
        /// </summary>
        EcoSpace _es;
        WECPOFWindowEnvironment _winenv;
        Menu _mainMenu;
        MenuItem _skinsMenu;
        /// <summary>
        /// A new timer is created on every InitMainMenu call, and it ticks only when
        /// enableUndoTimer was true.
        /// </summary>
        DispatcherTimer _timerUndo;


        public MenuHandling(EcoSpace es)
        {
            _es = es;
        }


        /// <summary>
        /// Orders actions by submenu sort key, then divider group tag, then divider sort key, by
        /// comparing one concatenated string. Left-padding with '0' to six characters makes numeric
        /// keys compare by value: "5" becomes "000005" and sorts before "12" ("000012"). Keys
        /// longer than six characters are not shortened, and string.CompareTo is culture-sensitive.
        /// </summary>
        private int CompareAA(AbstractActionRuntime x, AbstractActionRuntime y)
        {
            string xs = x.SubMenuGroupSortKey.PadLeft(6, '0') + "#" + x.DividerGroupTag + "#" + x.DividerGroupTagSortKey.PadLeft(6, '0');
            string ys = y.SubMenuGroupSortKey.PadLeft(6, '0') + "#" + y.DividerGroupTag + "#" + y.DividerGroupTagSortKey.PadLeft(6, '0');
            return xs.CompareTo(ys);
        }

        public void InitMainMenu(Menu MainMenu, WECPOFWindowEnvironment winenv, FrameworkElement commandAnchor)
        {
            InitMainMenu(MainMenu, winenv, commandAnchor, true, true);
        }

        /// <summary>
        /// Sorts the global action list in place, so later readers of GlobalActions see the sorted
        /// order, then turns it into top-level menu items whose commands are bound on
        /// commandAnchor. When MainMenu is null no items are attached, but command and key bindings
        /// are still registered on the anchor.
        /// </summary>
        public void InitMainMenu(Menu MainMenu, WECPOFWindowEnvironment winenv, FrameworkElement commandAnchor, bool enableUndoTimer, bool addSkinsMenu)
        {
            _winenv = winenv;
            _mainMenu = MainMenu;

            if (_mainMenu != null)
                _mainMenu.SetResourceReference(FrameworkElement.StyleProperty, "WECPOFMenuStyle");

            // Sorting must come first: menu nodes are inserted in action order, and separators in
            // DoMenuItems rely on actions with the same divider tag being adjacent.
            GetActionsRuntime().GlobalActions.Sort(CompareAA);

            GlobalActionRuntime[] allactions = GetActionsRuntime().GlobalActions.ToArray();

            ItemCollection ic = null;

            if (_mainMenu != null)
            {
                ic = _mainMenu.Items;
            }

            MenuList ml = GetMenuList(allactions, ic, commandAnchor, null);

            // THEME Special Theme menu

            if (addSkinsMenu && _mainMenu != null)
            {
                // The Styles menu is appended after the action menus, so it comes last; winenv
                // fills its entries, which are then styled one level deep only.
                _skinsMenu = new MenuItem()
                    {
                        Name = "Styles",
                        Header = new TextBlock { Text = "Styles" },
                    };
                MainMenu.Items.Add(_skinsMenu);
                winenv.BuildSkinsMenu(_skinsMenu);
                SetMenuStyle(_skinsMenu);

                foreach (MenuItem item in _skinsMenu.Items)
                    SetMenuStyle(item);
            }


            // A DispatcherTimer raises Tick on the thread that created it, so the undo handler
            // runs on the UI thread.
            _timerUndo = new DispatcherTimer();
            _timerUndo.Interval = TimeSpan.FromMilliseconds(1000);
            _timerUndo.Tick += new EventHandler(_timerUndo_Tick);
            _timerUndo.IsEnabled = enableUndoTimer;
        }

        /// <summary>
        /// Looks up the action definitions keyed by the EcoSpace's runtime type; with no EcoSpace,
        /// null is passed on.
        /// </summary>
        internal ActionsRuntime GetActionsRuntime()
        {
            Type t = null;
            if (_es != null)
                t = _es.GetType();
            return ViewModelDefinitionsInApplication.GetActionsRuntime(t);
        }


        void _timerUndo_Tick(object sender, EventArgs e)
        {
            // thist is the workaround until Linqs automatic undo block creatíon against objects inside a view model tree has been properly (not?) implemented when view model has edit guard
            if (_es != null && _es.Active)
            {
                IUndoService us = _es.GetEcoService<IUndoService>();
                // A new block is started only when the top block already has changes and no
                // transaction is open, so each second's edits become their own undo step and idle
                // ticks do not pile up empty blocks.
                if (!us.IsInTransaction && us.UndoList.TopBlock != null && us.UndoList.TopBlock.ContainsChanges)
                {
                    us.StartUndoBlock(us.GetUniqueBlockName("propertychanges"));
                }
            }
        }


        /// <summary>
        /// Builds a MenuList tree from the actions in the order given, then creates one MenuItem
        /// per top-level node and fills it recursively. Within one submenu group, an action whose
        /// Presentation matches an earlier action is dropped. With a null itemcollection, items are
        /// built and commands bound, but nothing is attached.
        /// </summary>
        private MenuList GetMenuList(AbstractActionRuntime[] actions, ItemCollection itemcollection, FrameworkElement bindcommandsanchor , ViewModelClass vc)
        {
            MenuList oRoot = new MenuList();
            foreach (AbstractActionRuntime aa in actions)
            {
                // An empty SubMenuGroup yields the root's own dictionary, so the action becomes a
                // top-level item carrying its own command.
                Dictionary<string, MenuList> oDictToAddTo = oRoot.ResolveSubMenuGroupToMenuList(aa.SubMenuGroup, aa.SubMenuGroupSortKey);
                if (!oDictToAddTo.ContainsKey(aa.Presentation))
                {
                    oDictToAddTo.Add(aa.Presentation, new MenuList() { AbstractAction = aa });
                }
            }

            foreach (string key in oRoot.Nodes.Keys)
            {
                MenuItem m = new MenuItem()
                {
                    Header = new TextBlock { Text = key },
                };
                if (itemcollection != null)
                    itemcollection.Add(m);
                SetMenuStyle(m);

                DoMenuItems(m, oRoot.Nodes[key], bindcommandsanchor, vc);
            }
            return oRoot;
        }

        /// <summary>
        /// Binds the node's own action, if it has one, then adds one child MenuItem per subnode,
        /// recursing depth first.
        /// </summary>
        private void DoMenuItems(MenuItem mi, MenuList menuList, FrameworkElement bindcommandsanchor, ViewModelClass vc)
        {
            if (menuList.AbstractAction != null)
            {
                CommandCreate(mi, menuList.AbstractAction, bindcommandsanchor, vc);
            }

            string prevdividergrouptag = "";
            foreach (string key in menuList.Nodes.Keys)
            {
                string dividergrouptag = "";
                if (menuList.Nodes[key].AbstractAction != null)
                {
                    dividergrouptag = menuList.Nodes[key].AbstractAction.DividerGroupTag;
                    // A separator is added when an action's divider tag differs from the previous
                    // sibling's and the last item is a MenuItem, so no separator leads the menu
                    // and two never stack. Example: siblings tagged "A", "A", "B" get one
                    // separator, before the third. Submenu nodes without an action reset the
                    // previous tag to "".
                    if (prevdividergrouptag != dividergrouptag && mi.Items.Count > 0)
                    {
                        object last = mi.Items[mi.Items.Count-1];
                        if (last is MenuItem)
                        {
                            Separator sep1 = new Separator();
                            mi.Items.Add(sep1);
                        }
                    }
                }
                MenuItem m = new MenuItem()
                {
                    Header = new TextBlock { Text = key },
                };
                mi.Items.Add(m);
                DoMenuItems(m, menuList.Nodes[key], bindcommandsanchor, vc);
                SetMenuStyle(m);
                prevdividergrouptag = dividergrouptag;
            }
        }

        /// <summary>
        /// A tree node: Nodes maps a display label to a child node. A leaf created for an action
        /// holds it in AbstractAction; group nodes hold none.
        /// </summary>
        internal class MenuList
        {
            internal Dictionary<string, MenuList> Nodes;
            internal AbstractActionRuntime AbstractAction;
            /// <summary>
            /// Overwritten by every action resolved through this group, so the last such action's
            /// key remains.
            /// </summary>
            internal string SubMenuGroupSortKey;

            internal MenuList()
            {
                Nodes = new Dictionary<string, MenuList>();
            }

            /// <summary>
            /// Finds or creates the group path and returns the dictionary the action belongs in.
            /// The path is trimmed and one trailing '/' dropped; each level consumes the first
            /// segment and recurses on the rest. Example: "File/Export/" becomes "File/Export",
            /// uses node "File", recurses with "Export", then with "", which returns Export's own
            /// Nodes. Inner segments keep their spaces, so "File /Export" keys the first node as
            /// "File ".
            /// </summary>
            internal Dictionary<string, MenuList> ResolveSubMenuGroupToMenuList(string s, string sortkey)
            {
                s = s.Trim();
                if (s.Length > 0 && s[s.Length - 1] == '/')
                    s = s.Substring(0, s.Length - 1);
                if (string.IsNullOrEmpty(s))
                    return Nodes;
                string[] parts = s.Split('/');
                if (!Nodes.ContainsKey(parts[0]))
                {
                    Nodes.Add(parts[0], new MenuList());
                }
                Nodes[parts[0]].SubMenuGroupSortKey = sortkey;

                return Nodes[parts[0]].ResolveSubMenuGroupToMenuList(AllButFirst(parts), sortkey);
            }

            /// <summary>
            /// Rejoins every segment after the first with '/': ["File","Export","Pdf"] gives
            /// "Export/Pdf", and a single segment gives "".
            /// </summary>
            private string AllButFirst(string[] parts)
            {
                bool first = true;
                string res = "";
                foreach (string com in parts)
                {
                    if (!first)
                    {
                        res += com + "/";
                    }
                    first = false;
                }
                if (res == "")
                    return "";
                return res.Substring(0, res.Length - 1);
            }
        }


        /// <summary>
        /// A resource reference resolves the style from the surrounding resources and follows later
        /// changes to that resource.
        /// </summary>
        private void SetMenuStyle(MenuItem mi)
        {
            mi.SetResourceReference(FrameworkElement.StyleProperty, "WECPOFMenuItemStyle");
        }



        /// <summary>
        /// Wraps the action in a WecpofCommand, using Id when Name is empty, and adds a
        /// CommandBinding and any shortcut KeyBinding to the anchor on every call. Setting
        /// CommandTarget to the anchor makes the routed command start there, where the binding
        /// lives, rather than at the focused element. With mi null, only the bindings are
        /// registered.
        /// </summary>
        private void CommandCreate(MenuItem mi, AbstractActionRuntime aa, FrameworkElement bindcommandsanchor, ViewModelClass vc)
        {
            string na = aa.Name;
            if (String.IsNullOrEmpty(aa.Name))
                na = aa.Id;
            WecpofCommand wc = new WecpofCommand(aa.Presentation, na, GetType(), aa, vc);

            if (mi != null)
            {
                mi.Command = wc;
                mi.CommandTarget = bindcommandsanchor;
            }

            CommandBinding cb = new CommandBinding(wc, CommandExecute, CommandCanExecute);
            bindcommandsanchor.CommandBindings.Add(cb);

            if (!String.IsNullOrEmpty(aa.ShortcutKey))
            {
                // Example: ShortcutKey "s" with the Control flag gives a Ctrl+S gesture, and its
                // current-culture display text is shown beside the menu item.
                KeyGesture kg = new KeyGesture(GetShortcutKeyFromString(aa.ShortcutKey), GetModifierFromAction(aa));
                bindcommandsanchor.InputBindings.Add(
                    new KeyBinding(wc, kg)
                    );

                if (mi != null)
                    mi.InputGestureText = kg.GetDisplayStringForCulture(System.Globalization.CultureInfo.CurrentCulture);
            }
        }




        private void CommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The command comes from CommandCreate as a WecpofCommand carrying the action and
            // view-model class.
            if (_es != null && _es.Active)
                ExecuteAction((e.Command as WecpofCommand).AbstractAction, (e.Command as WecpofCommand).ViewModelClass);
        }

        private void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // When the EcoSpace is missing or inactive, CanExecute keeps its default of false, so
            // the items show as disabled.
            if (_es != null && _es.Active)
                e.CanExecute = EnableAction((e.Command as WecpofCommand).AbstractAction, (e.Command as WecpofCommand).ViewModelClass);
        }

        /// <summary>
        /// A single character maps to a Key by adding its char offset from 'A' (code 65) to 44: "c"
        /// upper-cases to 'C' (67), giving 44 + 2 = 46. Longer strings accept ENTER, ESC, DELETE
        /// and F1 to F12 in any case; anything else yields Key.None.
        /// </summary>
        private Key GetShortcutKeyFromString(string p)
        {
            if (p.Length == 1)
            {
                char k = p.ToUpper()[0];
                return (Key)(44 + (k - 65));
            }
            else
            {
                p = p.ToUpper();
                if (p == "ENTER") return Key.Return;
                if (p == "ESC") return Key.Escape;
                if (p == "DELETE") return Key.Delete;
                if (p.StartsWith("F"))
                {
                    if (p == "F1") return Key.F1;
                    if (p == "F2") return Key.F2;
                    if (p == "F3") return Key.F3;
                    if (p == "F4") return Key.F4;
                    if (p == "F5") return Key.F5;
                    if (p == "F6") return Key.F6;
                    if (p == "F7") return Key.F7;
                    if (p == "F8") return Key.F8;
                    if (p == "F9") return Key.F9;
                    if (p == "F10") return Key.F10;
                    if (p == "F11") return Key.F11;
                    if (p == "F12") return Key.F12;
                }
                return Key.None;
            }
        }

        /// <summary>
        /// Combines the action's four modifier flags into one ModifierKeys bit set.
        /// </summary>
        private ModifierKeys GetModifierFromAction(AbstractActionRuntime aa)
        {
            ModifierKeys mk = ModifierKeys.None;
            if (aa.ShortcutKeyModifierAlt)
                mk |= ModifierKeys.Alt;
            if (aa.ShortcutKeyModifierControl)
                mk |= ModifierKeys.Control;
            if (aa.ShortcutKeyModifierShift)
                mk |= ModifierKeys.Shift;
            if (aa.ShortcutKeyModifierWindows)
                mk |= ModifierKeys.Windows;
            return mk;
        }

        /// <summary>
        /// Raised by the Exit framework action with the action as sender; with no subscriber, Exit
        /// has no effect.
        /// </summary>
        public static event EventHandler<EventArgs> OnExit;

        /// <summary>
        /// Framework actions are finished in the switch and return early. For other actions the
        /// order is: open a view-model window, or a report window when a report name is set; for
        /// context actions, swap in the view model's root and variables; evaluate
        /// ExecuteExpression; enter modal state; then evaluate the root expression and root the
        /// window. Any exception is shown in a message box and not rethrown.
        /// </summary>
        static internal void ExecuteAction(IEcoObject objectToPerformActionOn, AbstractActionRuntime aa, EcoSpace es, ViewModel viewModelContext, WECPOFWindowEnvironment winenv)
        {
            try
            {

                if (aa != null)
                {
                    switch (aa.ExecuteFrameworkRuntimeAction)
                    {
                        case ExecuteFrameworkRuntimeActionRT.Save:
                            // Pending changes are applied before the dirty objects are collected,
                            // so the database update includes them.
                            EcoServiceHelper.GetPersistenceService(es).ApplyAllChanges();
                            EcoServiceHelper.GetPersistenceService(es).UpdateDatabaseWithList(EcoServiceHelper.GetDirtyListService(es).AllDirtyObjects());
                            return;
                        case ExecuteFrameworkRuntimeActionRT.Exit:
                            if (OnExit != null)
                                OnExit(aa, EventArgs.Empty);
                            return;
                        case ExecuteFrameworkRuntimeActionRT.Redo:
                            es.GetEcoService<IUndoService>().RedoLatest();
                            return;
                        case ExecuteFrameworkRuntimeActionRT.Undo:
                            IUndoService us = es.GetEcoService<IUndoService>();
                            // Empty blocks, such as the ones the undo timer opens, are trimmed
                            // first so that Undo reverts the last real change.
                            IUndoBlock iu = TrimUndoQueBeforeCheckingTopBlock(us);
                            if (iu != null && iu.ContainsChanges)
                                us.UndoLatest();
                            return;
                        case ExecuteFrameworkRuntimeActionRT.Refresh:
                            EcoServiceHelper.GetPersistenceService(es).Refresh(false);
                            return;
                    }

                    IEcoObject root = objectToPerformActionOn;

                    WECPOFWin window = null;
                    if (!string.IsNullOrEmpty(aa.BringUpViewModel_Name))
                    {
                        if (string.IsNullOrEmpty(aa.BringUpReport_Name))
                            window = winenv.GetNewWindow(es, aa.BringUpViewModel_Name);
                        else
                            window = winenv.GetNewReportWindow(es, aa.BringUpViewModel_Name, aa.BringUpReport_Name);
                    }

                    IExternalVariableList variables = null;
                    // Context actions evaluate against the view model's root object and variables;
                    // other actions keep the object passed in and use no variables.
                    if (aa is ContextActionRuntime && viewModelContext != null)
                    {
                        root = viewModelContext.RootObject;
                        variables = viewModelContext.GetIExternalVariableList();
                    }

                    if (!string.IsNullOrEmpty(aa.ExecuteExpression))
                    {
                        // ExecuteExpression runs before the root expression below, so that
                        // expression sees its effects; root may be null.
                        EcoServiceHelper.GetActionLanguageService(es).Evaluate(root?.AsIObject(), aa.ExecuteExpression, variables);
                    }
                    // Modal state is entered before the window receives its root; the info object
                    // captures the root, action and variables.
                    if (window != null && aa.ViewModelIsModal)
                    {
                        winenv.EnterModalState(window,new ActionInfoToUseOnOk()
                        { 
                            Root= root,
                            AbstractAction= aa,
                            Variables= variables
                        }
                        );

                    }

                    IEcoObject newroot = null;
                    if (window != null)
                    {

                        if (!string.IsNullOrEmpty(aa.ViewModelRootObjectExpression))
                        {
                            newroot = EcoServiceHelper.GetActionLanguageService(es).Evaluate(root?.AsIObject(), aa.ViewModelRootObjectExpression, variables) as IEcoObject;
                        }
                        // SetRoot runs even without a root expression, or when the result is not
                        // an IEcoObject, and then receives null.
                        window.SetRoot(newroot);

                        // Report windows and windows without a root are not registered. If
                        // registration returns an existing window, both windows are passed to
                        // ReplaceFirstAndBringSecondForward.
                        if (newroot != null && !window.IsReport)
                        {
                            WECPOFWin oldWindow;
                            winenv.RegisterRootedWindow(newroot, window, out oldWindow);

                            if (oldWindow != null)
                            {
                                winenv.ReplaceFirstAndBringSecondForward(window, oldWindow);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Execute problem " + ex.Message);
            }
        }

        /// <summary>
        /// Removes empty blocks from the top while more than one block remains, so at least one
        /// block is kept. Example: [A with changes, B empty, C empty] removes C, then B, and
        /// returns A.
        /// </summary>
        static private IUndoBlock TrimUndoQueBeforeCheckingTopBlock(IUndoService us)
        {
            while (us.UndoList.Count > 1 && us.UndoList.TopBlock != null && !us.UndoList.TopBlock.ContainsChanges)
                us.UndoList.RemoveBlock(us.UndoList.TopBlock.Name);
            return us.UndoList.TopBlock;
        }

        /// <summary>
        /// Maps the class and each superclass by name, walking SuperClass up to null; a null class
        /// yields an empty map, so no class action matches it.
        /// </summary>
        private Dictionary<string, IClass> OkClasses(IClass iClass)
        {
            Dictionary<string, IClass> sets = new Dictionary<string, IClass>();
            for (IClass i = iClass; i != null; i = i.SuperClass)
            {
                sets.Add(i.Name, i);
            }
            return sets;
        }


        /// <summary>
        /// Keeps the class actions that target the class or one of its ancestors, are enabled for
        /// viewModelClass and bring up a view model. After the CompareAA sort, only the first of
        /// these runs; nothing happens if none qualify.
        /// </summary>
        public void ExecuteFirstEnabledActionOnClassThatBringsUpViewModel(IClassifier iClassifier, ViewModelClass viewModelClass)
        {
            Dictionary<string, IClass> sets = OkClasses(iClassifier as IClass);
            List<AbstractActionRuntime> l = new List<AbstractActionRuntime>();
            foreach (ClassActionRuntime ca in GetActionsRuntime().ClassActions)
            {
                if (!string.IsNullOrEmpty(ca.ClassToPerformActionOn_Name))
                {
                    if (sets.ContainsKey(ca.ClassToPerformActionOn_Name))
                    {
                        if (EnableAction(ca, viewModelClass))
                        {
                            if (!string.IsNullOrEmpty(ca.BringUpViewModel_Identity))
                                l.Add(ca);
                        }

                    }
                }
            }
            l.Sort(CompareAA);
            if (l.Count > 0)
                ExecuteAction(l[0], viewModelClass);
        }


        /// <summary>
        /// Gathers the class actions for vc's class hierarchy plus the context actions whose
        /// context is vc's root view-model class. Enablement is not checked here; it is checked
        /// later through CanExecute.
        /// </summary>
        public void ContextMenuPopulateBasedOnViewModelClass(ViewModelClass vc, FrameworkElement commandTarget,  ContextMenu cm)
        {
            Dictionary<string, IClass> sets = OkClasses(vc.IClass as IClass);
            List<AbstractActionRuntime> selected = new List<AbstractActionRuntime>();
            foreach (ClassActionRuntime ca in GetActionsRuntime().ClassActions)
            {
                if (!string.IsNullOrEmpty(ca.ClassToPerformActionOn_Name))
                {
                    if (sets.ContainsKey(ca.ClassToPerformActionOn_Name))
                    {
                        selected.Add(ca);
                    }
                }
            }

            foreach (ContextActionRuntime ca in GetActionsRuntime().ContextActions)
            {
                if (ca.ViewModelContext_Identity == vc.ViewModel.RootViewModelClass.Identity)
                {
                    selected.Add(ca);
                }
            }

            PopulateMenuFromActionList(vc, commandTarget, cm, selected);

        }


        public void ContextMenuPopulateBasedOnClass(IClass iclass, FrameworkElement commandTarget, ContextMenu cm)
        {
            Dictionary<string, IClass> sets = OkClasses(iclass);
            List<AbstractActionRuntime> selected = new List<AbstractActionRuntime>();
            foreach (ClassActionRuntime ca in GetActionsRuntime().ClassActions)
            {
                if (!string.IsNullOrEmpty(ca.ClassToPerformActionOn_Name))
                {
                    if (sets.ContainsKey(ca.ClassToPerformActionOn_Name))
                    {
                        selected.Add(ca);
                    }
                }
            }

            PopulateMenuFromActionList(null, commandTarget, cm, selected);

        }

        /// <summary>
        /// With a ContextMenu, the actions are sorted, filtered to vc's opt-in identities when it
        /// lists any, and built into menu items. Without one, only commands and shortcuts are bound
        /// on commandTarget, unsorted and without the opt-in filter. An empty list does nothing.
        /// </summary>
        private void PopulateMenuFromActionList(ViewModelClass vc, FrameworkElement commandTarget, ContextMenu cm, List<AbstractActionRuntime> selected)
        {
            if (selected.Count > 0)
            {
                if (cm != null)
                {
                    selected.Sort(CompareAA);

                    if (vc != null && vc.OptinActionIdentities.Count > 0)
                    {
                        // Iterating over a copy allows items to be removed from selected inside
                        // the loop.
                        foreach (AbstractActionRuntime aa in selected.ToArray())
                        {
                            if (vc.OptinActionIdentities.IndexOf(aa.Id) == -1)
                                selected.Remove(aa);
                        }
                    }

                    MenuList ml = GetMenuList(selected.ToArray(), cm.Items, commandTarget, vc);
                }
                else
                {
                    foreach (AbstractActionRuntime aa in selected.ToArray())
                    {
                        CommandCreate(null, aa, commandTarget, vc);
                    }
                }
            }
        }

    }

}
