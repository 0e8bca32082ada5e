using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using Eco.Actions.Runtime;
using Eco.Services;

namespace WECPOFLogic
{
    public partial class MenuHandling
    {
        /// <summary>
        /// The enable expression is evaluated where the action would run: a context action on its
        /// view model's root, a class action on the current object of the view model class, a
        /// global action without context; the view model's variables are in scope. An empty
        /// expression enables the action; a class action with no current object is disabled.
        /// </summary>
        public bool EnableAction(AbstractActionRuntime aa, ViewModelClass vc)
        {
            IElement root = ActionRoot(aa, vc);
            if (aa is ClassActionRuntime && root == null)
                return false;
            if (string.IsNullOrEmpty(aa.EnableExpression))
                return true;
            IElement res = EcoServiceHelper.GetOclService(_es).Evaluate(root, aa.EnableExpression, vc == null ? null : vc.ViewModel.GetIExternalVariableList());
            return res != null && res.AsObject is bool && (bool)res.AsObject;
        }

        /// <summary>
        /// Runs the action on the current object of the view model class, in that class's view model.
        /// </summary>
        public void ExecuteAction(AbstractActionRuntime aa, ViewModelClass vc)
        {
            ExecuteAction(ActionRoot(aa, vc) as IEcoObject, aa, _es, vc == null ? null : vc.ViewModel, _winenv);
        }

        private IElement ActionRoot(AbstractActionRuntime aa, ViewModelClass vc)
        {
            if (vc == null)
                return null;
            if (aa is ContextActionRuntime)
                return vc.ViewModel.GetElement();
            return vc.FunctionToFindCurrent == null ? null : vc.FunctionToFindCurrent(vc);
        }
    }
}
