/*
 * Enumerates framework runtime actions: save, refresh, undo, redo, exit, or none.
 */
using Eco.UmlRt;
using Eco.Handles;
using Eco.ObjectRepresentation;

namespace Eco.Actions.Runtime
{
    public enum ExecuteFrameworkRuntimeActionRT
    {
        Save,
        Refresh,
        Undo,
        Redo,
        Exit,
        None
    }

}
