using System.Collections.ObjectModel;

namespace Eco.Cache
{
	/// <summary>
	/// A plain list of items with the collection interfaces; the cache keeps its delete stack in
	/// one.
	/// </summary>
	public class GenericCollection<T> : Collection<T>
	{
	}
}
