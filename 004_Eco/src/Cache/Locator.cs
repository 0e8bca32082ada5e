using Eco.DataRepresentation;

namespace Eco.Cache
{
	/// <summary>
	/// Stands for one object in the cache. The cache hands out locators instead of the objects
	/// themselves, and events about cached objects carry them.
	/// </summary>
	public abstract class Locator
	{
		/// <summary>
		/// The id of the object the locator stands for.
		/// </summary>
		public abstract ObjectId Id { get; }
	}
}
