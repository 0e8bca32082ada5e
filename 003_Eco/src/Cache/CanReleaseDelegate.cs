namespace Eco.Cache
{
	/// <summary>
	/// Asks whether the object may be dropped from the cache; a handler that needs it kept sets
	/// result.Result to false.
	/// </summary>
	public delegate void CanReleaseDelegate(Locator locator, CanReleaseResult result);
}
