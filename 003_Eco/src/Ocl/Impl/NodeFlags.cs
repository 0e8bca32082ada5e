/*
 * Defines flags that are each a distinct power of two, so they can be combined with bitwise OR and
 * tested one at a time.
 */
namespace Eco.Ocl.Impl
{
  public static class NodeFlags
  {
    public const int NeedsListCoercion = 0x0001;
    public const int IsConstant = 0x0002;
    public const int  Resubscribe = 0x0004;
    public const int HastemporaryDummyValue = 0x0008;
    public const int OwnsValue = 0x0010;
  }
}
