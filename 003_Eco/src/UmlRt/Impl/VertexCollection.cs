using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of vertices.
	/// </summary>
	public sealed class VertexCollection : ModelElementCollectionBaseY<IVertex>, IVertexCollection
	{
	}
}
