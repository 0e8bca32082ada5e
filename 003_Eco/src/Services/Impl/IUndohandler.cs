/*
 * Takes a cache and a locator, then handles either one member by its structural feature or a whole
 * object.
 */
using Eco.Cache;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
  internal interface IUndohandler
  {
    void HandleCacheMember(ICache cache, Locator locator, IStructuralFeature StructuralFeature);
    void HandleCacheObject(ICache cache, Locator locator, bool RegardAsExisting);
  }
}
