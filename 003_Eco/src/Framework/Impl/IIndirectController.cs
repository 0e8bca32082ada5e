using Eco;
using Eco.UmlRt;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.FrameworkImpl;

namespace Eco.Framework.Impl
{
  /// <summary>
  /// This interface lets the cache controller act on behalf of members that perform indirect
  /// manipulations of the cache; for instance, when a role is subset of another, its Add method
  /// will redirect the call to the add method of the superset role.
  /// </summary>
  public interface IIndirectController
	{
    /// <summary>
    /// Called when a subset role sends an add to its superset role, so the cache records the
    /// indirect change.
    /// </summary>
    void AdjustIndirectAdd(CacheLocator ReferredLocator, CacheLocator OwningObject);

    void AdjustIndirectRemove(CacheLocator ReferredLocator, CacheLocator OwningObject);

    /// <summary>
    /// Called before the owning object's cache entry is changed indirectly.
    /// </summary>
    void PreChange(CacheLocator OwningObject);
  }
}
