/*
 * Defines a named OCL validation rule with a message and the ids of the columns it applies to.
 * CheckAndHookUpColumn links matching columns in both directions, and Check evaluates the
 * expression against the view model's root object.
 */
using System;
using System.Collections.Generic;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
    public class ViewModelValidation:ViewModelElement
    {
        ViewModel _vm;
        internal ViewModelValidation(ViewModel vm)
        {
            _vm = vm;
        }
        public ViewModel ViewModel
        {
          get { return _vm; }
        }

        public string Name { get; set; }
        public string Expression { get; set; }
        public string Message { get; set; }

        List<string> _Columnsidref = new List<string>();
        internal void AddColumnIdRef(string p)
        {
            _Columnsidref.Add(p);
        }

        Dictionary<string, ViewModelColumn> _ColumnsThatUseThisValidation = new Dictionary<string, ViewModelColumn>();
        /// <summary>
        /// Links only columns whose Identity was added through AddColumnIdRef; the key is
        /// "Class.Column", and Dictionary.Add throws if the same pair is offered twice.
        /// </summary>
        internal void CheckAndHookUpColumn(ViewModelColumn vmc)
        {
            if (!(_Columnsidref.IndexOf(vmc.Identity) == -1))
            {
                ColumnsThatUseThisValidation.Add(vmc.ViewModelClass.Name + "." + vmc.Name, vmc);
                vmc.HookUpThisValidation(this);
            }
        }

        public Dictionary<string, ViewModelColumn> ColumnsThatUseThisValidation
        {
          get { return _ColumnsThatUseThisValidation; }
        }

        /// <summary>
        /// Returns true only when the expression evaluates to boolean true; a missing EcoSpace, OCL
        /// service or root object, or a non-boolean result, yields false.
        /// </summary>
        public bool Check()
        {
            if (ViewModel.RootHandle.EcoSpace == null) return false;
            IOclService iocl = ViewModel.RootHandle.EcoSpace.GetEcoService<IOclService>();
            if (iocl == null) return false;

            IEcoObject eo = ViewModel.RootObject;
            if (eo != null) 
            {

                object res = iocl.Evaluate(eo.AsIObject(), Expression, ViewModel.OclVariables().OclVariableCollection).AsObject;

                if (res is bool) return (bool)res;

            }
            return false;
        }
    }
}
