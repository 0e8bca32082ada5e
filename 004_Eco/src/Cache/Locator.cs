namespace Eco.Cache
{
	/// <summary>
	/// Stands for one object in the cache. The cache hands out locators instead of the objects
	/// themselves, and events about cached objects carry them.
	/// </summary>
	public abstract class Locator
	{
	}
}
