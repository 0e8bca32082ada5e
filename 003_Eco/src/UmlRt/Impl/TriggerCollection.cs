using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of triggers
	/// </summary>
	public sealed class TriggerCollection : CollectionBaseY<ITrigger>, ITriggerCollection
	{
	}
}
