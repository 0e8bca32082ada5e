using Eco;
using Eco.Cache;
using Eco.UmlRt;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.Services;
namespace Eco.Framework
{
	/// <summary>
	/// Change handler.
	/// Application layer must translate these changes to instances of IChange, the public representation of changes.
	/// </summary>
	public interface IChangeHandler
	{
		/// <summary>
		/// Provides a list of changes that have occurred in this client.
		/// </summary>
		Eco.Services.IChange[] GetChanges();

		/// <summary>
		/// Apply all changes to the database.
		/// </summary>
		void ApplyAll();

		/// <summary>
		/// Add a member changed (this will be a state change if the member is a state attribute).  
		/// </summary>
		void AddMemberChanged(Locator locator, IStructuralFeature feature);

		/// <summary>
		/// A object has been created.
		/// </summary>
		void AddObjectCreated(ObjectId obj);

		/// <summary>
		/// An object has been deleted.
		/// Note: We use a locator here instead of an ObjectId, since the object no longer exists.
		/// </summary>
		void AddObjectDeleted(Locator locator);

		/// <summary>
		/// A link is in conflict.
		/// </summary>
		void AddLinkConflict(Locator locator, IAssociationEnd end, Locator newValue);

		/// <summary>
		/// We don't know what has changed, so this will trigger reading all objects from the
		/// database.  This should only happen rarely.
		/// </summary>
		void AddAllChanged();

		/// <summary>
		/// Used to set the changes that the database contains.  Will have
		/// influence on the next call to GetChanges.
		/// </summary>
		SyncVersion ChangesCurrentTo { get; set; }

		/// <summary>
		/// Ignore the changes in the given version.
		/// </summary>
		void IgnoreVersion(SyncVersion version);

		/// <summary>
		/// A list of changes to ignore.
		/// </summary>
		SyncVersion[] IgnoreVersions { get; }

	}
}
