namespace Eco.Cache
{
	/// <summary>
	/// Handler of the cache events that concern one object (added, dirty changed, existence
	/// changed).
	/// </summary>
	public delegate void LocatorEventHandler(object sender, LocatorEventArgs e);
}
