using Eco;
using Eco.UmlRt;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.FrameworkImpl;

namespace Eco.Framework.Impl
{
  /// <summary>
  /// This interface permits for cac controller to manoipulate the cache as if manipulations
  /// where made thorugh otherEnd interface
  /// </summary>
  public interface IOtherEndController
	{
    /// <summary>
    /// The suffix tells which cache copy is changed: the current value, the fetched value, or both.
    /// </summary>
    void Unlink_CurrentAndFetched(CacheLocator OldLocator, CacheLocator OwningObject);

    void Unlink_Current(CacheLocator OldLocator, CacheLocator OwningObject);

    void Unlink_fetched(CacheLocator OldLocator, CacheLocator OwningObject);

    /// <summary>
    /// Mirrors the Unlink methods so the cache can be changed as if through the other end.
    /// </summary>
    void LinkTo_CurrentAndFetched(CacheLocator NewLocator, CacheLocator OwningObject);

    void LinkTo_Current(CacheLocator NewLocator, CacheLocator OwningObject);

    void LinkTo_fetched(CacheLocator NewLocator, CacheLocator OwningObject);
  }
}
