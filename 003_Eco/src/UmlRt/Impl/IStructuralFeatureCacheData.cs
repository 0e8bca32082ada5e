/*
 * Stores an untyped member policy object that callers can both read and replace.
 */
namespace Eco.UmlRt.Impl
{
  public interface IStructuralFeatureCacheData
  {
    object MemberPolicy { get; set; }
  }
}
