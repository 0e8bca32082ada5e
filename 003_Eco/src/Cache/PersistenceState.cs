namespace Eco.Cache
{
	/// <summary>
	/// How an object or a member stands against the persistent store. New is the state of an
	/// object or member whose value must still be written, which is the same as Modified; Current,
	/// Unmodified and Default all mean in step with the store; Invalid and Hollow mean not loaded;
	/// Transient and None mean never stored.
	/// </summary>
	public enum PersistenceState : byte
	{
		Current = 0,
		Unmodified = 0,
		Default = 0,
		Modified = 1,
		New = 1,
		Invalid = 2,
		Hollow = 2,
		Transient = 3,
		None = 3
	}
}
