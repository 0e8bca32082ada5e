using System.Collections.Generic;

using Eco.Cache;
using Eco.Persistence;

namespace Eco.Framework
{
	/// <summary>
	/// Builds what must still hold in the storage for the objects of an update to be saved.
	/// </summary>
	public interface IOptimisticLockHandler
	{
		/// <summary>
		/// The fetched values that the objects' changes rest on, taken over their lock regions.
		/// </summary>
		OptimisticLockingPrecondition CreatePrecondition(ICollection<Locator> locators);
	}
}
