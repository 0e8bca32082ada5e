using System;
using System.Linq;

using Eco.Handles;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// ViewModelHelper is the main part of the high-level API for the View Model framework. It provides convenience
    /// methods for creating a view model process instance from a viewmodel moniker.
    /// </summary>
    public class ViewModelHelper
    {
        public static VMClass CreateFromViewModel(string viewmodelName, EcoSpace es, IEcoObject root)
        {
            return CreateFromViewModel(viewmodelName, es, root, null);
        }

        public static VMClass CreateFromViewModel(string viewmodelName, EcoSpace es, IEcoObject root, GetVMClassTypeDelegate creator)
        {
            // Get view model creator and create it on the other side
            ViewModelRTCreator vmc_c = ViewModelDefinitionsInApplication.
                ViewModelFromName(viewmodelName, es);

            if(vmc_c == null)
                throw new Exception("No such viewmodel " + viewmodelName);

            return CreateFromViewModel(es, root, vmc_c, creator);
        }

        public const string c_NonEditComboDisplaySuffix = "_NonEditComboDisplay";

        public static VMClass CreateFromViewModel(Type esType, IEcoObject root, ViewModelRTCreator vmc_c, GetVMClassTypeDelegate creator)
        {
            return CreateFromViewModel(esType, null, root, vmc_c, creator);
        }

        public static VMClass CreateFromViewModel(EcoSpace es, IEcoObject root, ViewModelRTCreator vmc_c, GetVMClassTypeDelegate creator)
        {
            return CreateFromViewModel(es.GetType(), es, root, vmc_c, creator);
        }

        public static VMClass CreateFromViewModel(Type esType, EcoSpace es, IEcoObject root, ViewModelRTCreator vmc_c, GetVMClassTypeDelegate creator)
        {
            return CreateFromViewModel(esType, es, root, vmc_c, creator, null, null);
        }

        public static VMClass CreateFromViewModel(Type esType, EcoSpace es, IEcoObject root, ViewModelRTCreator vmc_c, GetVMClassTypeDelegate creator, IViewUICreator externalViewUICreator, Action<ViewModel> initViewModelAction)
        {
            // Create the full view model from the definitions
            VMClassFromViewModelRTCreator vmc_c_c = new VMClassFromViewModelRTCreator(creator);
            // Iterating the definitions calls back into vmc_c_c, which builds one descriptor per
            // view model class.
            vmc_c.Iterate(vmc_c_c, externalViewUICreator, "", esType, es, initViewModelAction);

            // When done, return the root vmclass of the view model
            return ActOnVMClassFromViewModelRTCreator(vmc_c_c, root);
        }

        private static VMClass ActOnVMClassFromViewModelRTCreator(VMClassFromViewModelRTCreator x, IEcoObject root)
        {

            ITypeSystemService ts = x.ViewModel.EcoServiceProvider.GetEcoService<ITypeSystemService>();

            // add viewmodel-info to root vmclass descriptor
            foreach (ViewModelClass vm in x.ViewModel.AllViewModelClasses.Values)
            {
                // The columns are copied to an array first because the loop may add descriptors
                // and members to dictionaries that are still being walked.
                foreach (ViewModelColumn col in vm.Columns.ToArray()) // we have to create to get a new dictionary since we might add vms to this dictionary in the iteration
                {
                    // Each column adds two boolean members to the root descriptor, one for
                    // read-only and one for visibility, so every flag is derived from the root.
                    x.RootVMClassDescriptor.AddAttribute(col.NameOfReadOnlyColumnInRootHandle(), x.ViewModel.GetEffectiveReadOnlyExpression(col), true /*ReadOnly*/ , ts.TypeSystem.GetClassifierByType(typeof(bool)));
                    x.RootVMClassDescriptor.AddAttribute(col.NameOfVisibleColumnInRootHandle(), x.ViewModel.GetEffectiveVisibleExpression(col), true /*ReadOnly*/ , ts.TypeSystem.GetClassifierByType(typeof(bool)));

                    // Pick-list columns get an extra single association that shows only the first
                    // column of the pick list's detail.
                    if (col.ColumnForPickList != null && col.ColumnForPickList.DetailAssociation != null && col.ColumnForPickList.DetailAssociation.Columns.Count > 0)
                    {
                        VMClassDescriptor p = x.ViewModel.SpawnedDataComponents[col.OwningDisplayClass.Name] as VMClassDescriptor;
                        VMClassDescriptor d = new VMClassDescriptor(col.Name + c_NonEditComboDisplaySuffix, null);
                        ViewModelColumn dsoc = col.ColumnForPickList.DetailAssociation.Columns[0];

                        d.AddAttribute(dsoc.Name, dsoc.Expression, true, dsoc.ExpressionResultType);
                        p.AddSingleAssociation(col.Name + c_NonEditComboDisplaySuffix, col.Expression, d);
                    }
                }
            }

            // Adds one flag telling whether the whole view model is read-only.
            x.RootVMClassDescriptor.AddAttribute(x.RootVMClassDescriptor.Name + "_CompleteVM_ReadOnly", x.ViewModel.ExpressionForReadOnlyEffective, true, ts.TypeSystem.GetClassifierByType(typeof(bool)));

            // if no root object handed in
            if (root == null)
            {
                // Without a root object a typed null reference is used, so the members exist and
                // evaluate to null.
                root = x.ViewModel.EcoServiceProvider.GetEcoService<IVariableFactoryService>().CreateTypedNullReference(x.ViewModel.RootViewModelClass.IClass as IClass);
            }

            // create the instance of the topmost vm using the vmclass descriptors
            VMClass iVMClass = x.RootVMClassDescriptor.CreateInstance(x.ViewModel.EcoServiceProvider, root.AsIObject(), x.GetIExternalVariableList());


            // We need to ensure that some data always are there (from Async calculation of pcpersistent attributes)
            var asyncSer = EcoServiceHelper.GetAsyncSupportService(x.ViewModel.EcoServiceProvider);

            // A span fetch is run only when async support is present, so asynchronously computed
            // values get loaded.
            if (asyncSer != null)
            {
                iVMClass.VMClassDescriptor.ViewModelClass.ViewModel.EnsureSpanFetch();
            }

            return iVMClass;
        }
    }
}
