using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Named collection of Regions
	/// </summary>
	public sealed class RegionCollection : ModelElementCollectionBaseY<IRegion>, IRegionCollection
	{
	}
}
