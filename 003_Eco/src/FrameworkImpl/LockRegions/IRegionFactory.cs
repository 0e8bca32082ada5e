using System.Collections.Generic;
using Eco.Cache;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.LockRegions
{
	/// <summary>
	/// Resolves which lock regions an object or member belongs to, so locks can be taken before a
	/// change is made.
	/// </summary>
	public interface IRegionFactory
	{
		/// <summary>
		/// Retrieves all lock regions for the specified object, that is all lock regions 
		/// in which the actual object forms a part. The object may play different roles
		/// in the different lock regions.
		/// </summary>
		/// <param name="locator"> The Locator identifying the object of interest.</param>
		ICollection<ILockRegion> GetRegionsForObject(Locator locator);

		/// <summary>
		/// Retrieves all lock regions for the specified member, that is all lock regions
		/// in which the actual member forms a part. Should always be regions for the class
		/// in which the member is defined. Other regions should be defined as a subregion
		/// to the class.
		/// </summary>
		/// <param name="locator">The Locator identifying the object containing the member of interest.</param>
		/// <param name="structuralFeature">The IStructuralFeature identifying the member of interest.</param>
		ICollection<ILockRegion> GetRegionsForMember(Locator locator, IStructuralFeature structuralFeature);
	}
}
