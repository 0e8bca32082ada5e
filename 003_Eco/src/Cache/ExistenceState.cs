namespace Eco.Cache
{
	/// <summary>
	/// Whether a cached object exists. The other spellings of one state are the names that
	/// different callers use for it.
	/// </summary>
	public enum ExistenceState : byte
	{
		/// <summary>
		/// Not (or no longer) in the object space; also the state of a locator never loaded.
		/// </summary>
		NonExisting = 0,
		Nonexistent = 0,
		Existing = 1,
		Existent = 1,
		Exists = 1,
		/// <summary>
		/// The frontside marks a new object New (Existing) once it has built it.
		/// </summary>
		New = 1,
		/// <summary>
		/// Deleted in this session, but still held until the deletion is saved or undone.
		/// </summary>
		Deleted = 2,
		/// <summary>
		/// A new object whose content the cache has made but that the frontside has not yet marked
		/// existing; that marking is a change of existence, so the extents hear of the new object.
		/// </summary>
		Created = 3
	}
}
