/*
 * Describes a lock region: its root class and root object, its concrete definition, the elements
 * it covers, and a string identifier.
 */
using System.Collections.Generic;

using Eco.Cache;
using Eco.Persistence;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.LockRegions
{
	public interface ILockRegion
	{
		IClass RootClass { get; }

		Locator RootLocator { get; }

		TBoldConcreteRegionDefinition Definition { get; }

        ICollection<TRegionElement> GetRegionElements();

		string RegionId { get; }
	}
}
