using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of state representation parts.
	/// </summary>
  public class StateRepresentationPartCollection : CollectionBaseY<IStateRepresentationPart>, IStateRepresentationPartCollection
	{
	}
}
