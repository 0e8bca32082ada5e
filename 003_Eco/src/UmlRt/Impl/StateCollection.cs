using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of States
	/// </summary>
	public sealed class StateCollection : CollectionBaseY<IState>, IStateCollection
	{
	}
}
