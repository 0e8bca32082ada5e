using Eco.UmlRt;

namespace Eco.Cache
{
	/// <summary>
	/// Raised when the cache's record of a class's extent stops being current.
	/// </summary>
	public delegate void ExtentChangedEventHandler(IClass umlClass);
}
