/*
 * Action with only the shared settings, kept as its own type so it lands in GlobalActions.
 */
using Eco.Services;
using Eco.UmlRt;
using Eco.ObjectRepresentation;

namespace Eco.Actions.Runtime
{
	public class GlobalActionRuntime: AbstractActionRuntime
	{
	}
}
