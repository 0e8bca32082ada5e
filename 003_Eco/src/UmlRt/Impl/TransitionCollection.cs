using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of transitions
	/// </summary>
  public class TransitionCollection : CollectionBaseY<ITransition>, ITransitionCollection
	{
	}
}
