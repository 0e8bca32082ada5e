using Eco.ObjectRepresentation;
using Eco.Actions.Runtime;

namespace WECPOFLogic
{
    /// <summary>
    /// What a modal window needs to finish its action when OK is pressed: the object the action
    /// ran on, the action, and the variables it ran with.
    /// </summary>
    public class ActionInfoToUseOnOk
    {
        public IEcoObject Root { get; set; }
        public AbstractActionRuntime AbstractAction { get; set; }
        public IExternalVariableList Variables { get; set; }
    }
}
