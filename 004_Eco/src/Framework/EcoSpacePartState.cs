namespace Eco.Framework
{
	/// <summary>
	/// The lifecycle state of an EcoSpacePart. A part starts Inactive; the transitional states are
	/// visible only while the matching Do method runs.
	/// </summary>
	public enum EcoSpacePartState
	{
		Inactive,
		Activating,
		Active,
		Deactivating,
		Deserializing
	}
}
