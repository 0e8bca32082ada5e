/*
 * Declares the hooks through which view model building is passed to other implementations. The two
 * delegates create a typed VMClass from its descriptor and resolve the type to use for it.
 * IViewDataCreator creates rooted handles, adds columns, sets expressions on handles and links
 * master and detail classes. IViewUICreator builds the interface, from preparing the display grid
 * through simple, combo, grid and action controls to finalizing it, and reports whether that
 * interface is read-only.
 */
using System;
using Eco.Handles;
using Eco.ObjectRepresentation;

namespace Eco.ViewModel.Runtime
{
    public delegate VMClass CreateTypedVMClassDelegate(VMClassDescriptor desc, IEcoServiceProvider sp, VMClass ownedBy, IElement content, IExternalVariableList vars);
    public delegate Type GetVMClassTypeDelegate(VMClassDescriptor desc);

    public interface IViewDataCreator
    {
        RootedHandle CreateHandle(ViewModel vm, string name);
        void AddViewModelColumn(ViewModelClass vclass, ViewModelColumn vcol);
        void SetExpressionOnHandle(string exp, ViewModelClass vclass);
        void ConnectMasterDetail(ViewModelClass vclassMaster, ViewModelClass vclassDetail);
    }

    public interface IViewUICreator
    {
        void PrepareDisplayGrid(ViewModel vm);
        void SimpleUIFor(ViewModelColumn vcol);
        void GridFor(ViewModelClass vclass);
        void Combobox(ViewModelColumn vcol);
        void Action(ViewModelColumn vcol, Action onExecute);
        void FinalizeUI(ViewModel vm);
        bool ReadOnly { get; }
    }



}
