using System;
using System.Windows.Input;
using Eco.Actions.Runtime;
using Eco.ViewModel.Runtime;

namespace WECPOFLogic
{
    /// <summary>
    /// A routed command for one action, carrying the view model class whose current object the
    /// action is performed on (null for menus that are not tied to a view model).
    /// </summary>
    public class WecpofCommand : RoutedUICommand
    {
        public WecpofCommand(string text, string name, Type ownerType, AbstractActionRuntime abstractAction, ViewModelClass viewModelClass)
            : base(text, name, ownerType)
        {
            AbstractAction = abstractAction;
            ViewModelClass = viewModelClass;
        }

        public AbstractActionRuntime AbstractAction { get; private set; }
        public ViewModelClass ViewModelClass { get; private set; }
    }
}
