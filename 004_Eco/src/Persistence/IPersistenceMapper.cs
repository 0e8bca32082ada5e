using System;

using Eco.DataRepresentation;
using Eco.Framework;

namespace Eco.Persistence
{
	/// <summary>
	/// Reads and writes the objects of an EcoSpace in a persistent storage.
	/// </summary>
	public interface IPersistenceMapper
	{
		/// <summary>
		/// Fetches the listed objects into a datablock. With no member ids the default members are
		/// read; otherwise only the members named (indexes in AllStructuralFeatures).
		/// </summary>
		void Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy);

		/// <summary>
		/// The ids of the stored objects that meet the condition, at most maxResults of them
		/// (-1 for no limit) from offset on.
		/// </summary>
		void FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset);

		/// <summary>
		/// The values that meet the condition, as a datablock.
		/// </summary>
		void FetchDatablockWithCondition(AbstractCondition condition, out Datablock result, int maxResults, int offset);

		/// <summary>
		/// Writes the datablock. New objects get their storage ids in translationList; version is
		/// the timestamp of this update and syncVersion the version other clients see it under.
		/// A failed precondition is reported in result, not thrown.
		/// </summary>
		void Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result);

		/// <summary>
		/// True when the storage records changes that other clients can ask for with GetChangesSince.
		/// </summary>
		bool SupportsSync { get; }

		/// <summary>
		/// The latest version of the storage's change record.
		/// </summary>
		SyncVersion CurrentSyncVersion { get; }

		/// <summary>
		/// The changes made after syncVersion, leaving out those in excludeList, and the version
		/// they are current to.
		/// </summary>
		void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion);

		/// <summary>
		/// The clock time at which version was written.
		/// </summary>
		void TimeForVersion(int version, out DateTime clockTime);

		/// <summary>
		/// The version that was current at clockTime.
		/// </summary>
		void VersionForTime(DateTime clockTime, out int version);
	}
}
