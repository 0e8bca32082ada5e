/*
 * Holds a view-model variable's name, type name, initial value and user data as settable strings,
 * tied to the view model given at construction.
 */
using Eco.Handles;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
    public class ViewModelVariable:ViewModelElement
    {
        ViewModel _vm;
        internal ViewModelVariable(ViewModel vm)
        {
            _vm = vm;
        }
        public ViewModel ViewModel
        {
          get { return _vm; }
        }

        public string Name { get; set; }
        public string TypeName { get; set; }
        public string InitialValue { get; set; }
        public string UserData { get; set; }
    }
}
