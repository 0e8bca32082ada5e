using Eco.UmlRt;

namespace Eco.Cache
{
	/// <summary>
	/// Raised by the cache when a member of an object changes. This is not the delegate of the
	/// same name in Eco.Framework, which reports a change of a property; code outside Eco.Cache
	/// names this one in full.
	/// </summary>
	public delegate void ValueChangedDelegate(Locator locator, IStructuralFeature structuralFeature);
}
