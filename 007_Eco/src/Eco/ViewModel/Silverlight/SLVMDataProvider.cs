/*
 * Keeps a Data value as a dependency property. Whenever Data changes to a different object, the
 * new value's model element is written into an OCL variable of the Target view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Eco.ViewModel.Runtime;
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.Xaml;

namespace Eco.ViewModel.Silverlight {
    public class SLVMDataProvider : DependencyObject {
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(Object), typeof(SLVMDataProvider),
                 new PropertyMetadata(null, new PropertyChangedCallback(DataChanged)));

        public Object Data {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        static void DataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (e.OldValue != e.NewValue) {
                SLVMDataProvider claprov = d as SLVMDataProvider;
                // Targets shown as a grid are skipped. Otherwise a value that is not a VMClass,
                // null included, sets the variable to null.
                if (claprov.Target.DisplayAsGrid)
                    return;

                // Protokoll der UI-Änderungen zum OCL-Interpreter
                IElement content = null;
                if (e.NewValue is VMClass) {
                    content = (e.NewValue as VMClass).Content;
                }
                // Target supplies the variable name, and the value is written only while Target's
                // view model has an EcoSpace.
                string varname = claprov.Target.NameOfCurrentVariable();
                if (claprov.Target.ViewModel.EcoSpace != null)
                    claprov.Target.ViewModel.SetOclVariableValueFromName(varname, content);
            }
        }
        public ViewModelClass Source;
        public ViewModelClass Target;
        private String tieHint;
        public String TieHint { get => tieHint; set => tieHint = value; }

    }
}
