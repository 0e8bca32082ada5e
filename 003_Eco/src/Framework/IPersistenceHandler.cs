using System;
using System.Collections.Generic;

using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Framework
{
	/// <summary>
	/// Raised with the locators that an operation dealt with, for example the objects just saved.
	/// </summary>
	public delegate void LocatorArrayEventHandler(object sender, LocatorCollectionEventArgs e);

	/// <summary>
	/// Moves objects between the cache and a persistence mapper: fetches, queries, saves, and
	/// retrieves what other clients changed. Without a mapper the EcoSpace is not persistent and
	/// the handler only answers IsPersistent.
	/// </summary>
	public interface IPersistenceHandler
	{
		/// <summary>
		/// The cache that fetched values go into and saved values come from.
		/// </summary>
		ICache Cache { get; set; }

		/// <summary>
		/// Applies fetched datablocks to the cache.
		/// </summary>
		IFetchHandler FetchHandler { get; set; }

		/// <summary>
		/// Records the changes found by RetrieveChanges, and versions to ignore.
		/// </summary>
		IChangeHandler ChangeHandler { get; set; }

		/// <summary>
		/// Builds the preconditions of updates; null when optimistic locking is off.
		/// </summary>
		IOptimisticLockHandler OptimisticLockHandler { get; set; }

		/// <summary>
		/// The mapper of the storage; null for a non-persistent EcoSpace.
		/// </summary>
		IPersistenceMapper PersistenceMapper { get; set; }

		/// <summary>
		/// Runs the mapper's calls on the thread that the EcoSpace allows them on.
		/// </summary>
		IAsyncSupportService AsyncSupportService { get; set; }

		/// <summary>
		/// When true an update sends every stored member of an object, not only the changed ones.
		/// </summary>
		bool UpdateWholeObjects { get; set; }

		/// <summary>
		/// True when a persistence mapper is set.
		/// </summary>
		bool IsPersistent { get; }

		/// <summary>
		/// True when the mapper records changes that other clients can retrieve.
		/// </summary>
		bool SupportsSync { get; }

		/// <summary>
		/// The timestamp of the latest update made through this handler; -1 before the first.
		/// </summary>
		int MaxSavedVersion { get; }

		/// <summary>
		/// Raised after the objects of an update have been written.
		/// </summary>
		event LocatorArrayEventHandler ObjectsUpdated;

		/// <summary>
		/// Fetches the objects, with the members named by their index in AllStructuralFeatures, or
		/// their default members when none are named.
		/// </summary>
		void Fetch(ICollection<Locator> locators, int[] members, FetchStrategy fetchStrategy);

		/// <summary>
		/// Fetches the objects, the link assocEnd and the objects it reaches, and returns those.
		/// </summary>
		ICollection<Locator> FetchLinksWithObjects(ICollection<Locator> objects, IAssociationEnd assocEnd);

		/// <summary>
		/// The objects in the storage that meet the condition, deleted ones left out.
		/// </summary>
		ICollection<Locator> GetAllWithCondition(AbstractCondition Condition, int MaxAnswers, int Offset);

		/// <summary>
		/// The values in the storage that meet the condition.
		/// </summary>
		Datablock GetValueWithCondition(AbstractCondition Condition, int MaxAnswers, int Offset);

		/// <summary>
		/// Saves the objects; all must be persistent objects of this cache.
		/// </summary>
		void UpdateDatabaseWithList(ICollection<Locator> LocatorsToUpdate);

		/// <summary>
		/// Asks the mapper what other clients changed and records it in the change handler;
		/// changes about objects not in the cache come back in ignoredChanges.
		/// </summary>
		void RetrieveChanges(out DBChangeCollection ignoredChanges);

		/// <summary>
		/// The clock time at which a version was saved.
		/// </summary>
		DateTime TimeForVersion(int version);

		/// <summary>
		/// The version that was current at a clock time.
		/// </summary>
		int VersionAtTime(DateTime clockTime);
	}
}
