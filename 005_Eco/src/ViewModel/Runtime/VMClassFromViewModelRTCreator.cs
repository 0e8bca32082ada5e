using System;
using System.Collections.Generic;
using System.Linq;

using Eco.Handles;
using Eco.ViewModel.Runtime;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// Provides the runtime view model process though the IViewDataCreator interface - the viewmodel expressions
    /// are added to a VMClassDescriptor - one for each viewmodelclass defined in the view model.
    /// 
    /// Implements the IViewDataCreator way of assembling the view model information, thus acting on creates to create
    /// the runtime view model process counter part.
    /// </summary>
    class VMClassFromViewModelRTCreator : IViewDataCreator
    {
        ViewModel _vm;
        GetVMClassTypeDelegate _creator;

        // Validations are only added once, to the root viewmodelclass
        bool _didValidationsAlready = false;

        // The descriptors we create for the classes in the viewmodel as we iterate.
        Dictionary<string, VMClassDescriptor> _vMClassDescriptorDict = new Dictionary<string, VMClassDescriptor>();

        /// <summary>
        /// Create a new creator for runtime - passing an extra optional viewmodel class creator that can override the generated 
        /// C# VMClass creation.
        /// </summary>
        internal VMClassFromViewModelRTCreator(GetVMClassTypeDelegate creator)
        {
            _creator = creator;
        }

        /// <summary>
        /// IViewDataCreator way of adding a viewmodelclass to the runtime process that has no correspondence in the
        /// "real" application - ie a @vm that is an action or similar.
        /// </summary>
        RootedHandle IViewDataCreator.CreateHandle(ViewModel vm, string name)
        {
            // The view model seen on the latest call is kept and used later by
            // RootVMClassDescriptor.
            _vm = vm;
            VMClassDescriptor vmVMClassDescriptor;
            // Asking again for a known name reuses its descriptor, so it is never added twice to
            // SpawnedDataComponents.
            if (!_vMClassDescriptorDict.TryGetValue(name, out vmVMClassDescriptor))
            {
                vmVMClassDescriptor = new VMClassDescriptor(name, _creator);
                _vMClassDescriptorDict.Add(name, vmVMClassDescriptor);
                vm.SpawnedDataComponents.Add(name, vmVMClassDescriptor);
            }
            // No handle is needed here; the descriptor is the runtime counterpart.
            return null;
        }

        /// <summary>
        /// IViewDataCreator way of adding a normal column/attribute to the runtime process that may have an expression - but
        /// may be missing ie being an action or button.
        /// </summary>
        void IViewDataCreator.AddViewModelColumn(ViewModelClass vclass, ViewModelColumn vcol)
        {
            VMClassDescriptor vmVMClassDescriptor = _vMClassDescriptorDict[vclass.Name];
            // Create the appropriate type of VMMemberDescriptor from viewModelColumn make a mapping here
            if (vcol.IfSetColumnIsActionAndThisIsTheEnableExpression != "" && vclass.ViewModel.EcoSpace != null)
                vmVMClassDescriptor.AddAttribute(vcol.Name, vcol.IfSetColumnIsActionAndThisIsTheEnableExpression, true, vclass.ViewModel.EcoSpace.TypeSystem.GetClassifierByType(typeof (bool)));
            else
                vmVMClassDescriptor.AddAttribute(vcol.Name, vcol.Expression, vcol.ExpressionResultIsImmutable, vcol.ExpressionResultType);

            vmVMClassDescriptor.ViewModelClass = vclass;

            // Validations are added to the root class only, on the first column added to it; they
            // become read-only boolean members named "Validation_" plus the validation name.
            if(!_didValidationsAlready)
            {
                if(vclass == _vm.RootViewModelClass)
                {
                    ITypeSystemService ts = _vm.EcoServiceProvider.GetEcoService<ITypeSystemService>();
                    IClassifier booleanType = ts.TypeSystem.AllDatatypes.GetItemByName("System.Boolean");

                    foreach (ViewModelValidation vmValidation in _vm.ViewModelValidations.Values)
                    {
                        _vMClassDescriptorDict[vclass.Name].AddAttribute("Validation_"+vmValidation.Name, vmValidation.Expression, true, booleanType);
                    }
                    _didValidationsAlready = true;
                }
            }
        }

        void IViewDataCreator.SetExpressionOnHandle(string exp, ViewModelClass vclass)
        {
        }

        void IViewDataCreator.ConnectMasterDetail(ViewModelClass vclassMaster, ViewModelClass vclassDetail)
        {
            // Here we add a detail to the master - a many association if the detail
            // expression results in a collection, otherwise a single association.
            VMClassDescriptor master = _vMClassDescriptorDict[vclassMaster.Name];
            VMClassDescriptor detail = _vMClassDescriptorDict[vclassDetail.Name];
            master.ViewModelClass = vclassMaster;
            detail.ViewModelClass = vclassDetail;
            // A detail whose root expression gives a collection becomes a many association;
            // anything else becomes a single association.
            if (vclassDetail.RootColumn.ExpressionResultType.ClassifierType == ClassifierType.CollectionType)
            {
                master.AddManyAssociation(vclassDetail.RootColumn.Name, vclassDetail.RootColumn.Expression, vclassDetail.RootColumn.NullRowMode, detail);
            }
            else
            {
                master.AddSingleAssociation(vclassDetail.RootColumn.Name, vclassDetail.RootColumn.Expression, detail);
            }
        }

        /// <summary>
        /// The descriptor of the view model topmost class
        /// </summary>
        internal VMClassDescriptor RootVMClassDescriptor
        {
            // Throws if CreateHandle was never called for the root class.
            get { return _vMClassDescriptorDict[_vm.RootViewModelClass.Name]; }
        }

        internal IExternalVariableList GetIExternalVariableList()
        {
            return _vm.GetIExternalVariableList();
        }

        public ViewModel ViewModel
        {
            get { return _vm; }
        }
    }
}
