/*
 * Defines the enums used by runtime view model UI: how tab order is chosen, what kind of member a
 * view model column maps to, and which UI component type a column is built as.
 */
using System;
using Eco.UmlRt;
using Eco.Handles;
using Eco.Ocl.Impl;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.Support;
using Eco.Exceptions;
using Eco.Actions.Runtime;

namespace Eco.ViewModel.Runtime
{
    #region ViewModelUIComponent
    public enum TabOrder
    {
        DisplayOrderYBeforeX,
        DisplayOrderXBeforeY,
        ColumnDesignOrder
    }

    public enum VMMemberKind
    {
        Attribute,
        SingleAssociation,
        ManyAssociation
    }

    public enum ViewModelUIComponentType
    {
        simple,
        combo,
        grid,
        action,
        gridCol
    }

    #endregion
}
