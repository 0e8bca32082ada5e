using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Named collection of States
	/// </summary>
	public sealed class StateNamedCollection : ModelElementCollectionBaseY<IState>, IStateNamedCollection
	{
	}
}
