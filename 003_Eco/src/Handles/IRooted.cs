/*
 * Answers whether this object's root is linked to a given element handle.
 */
namespace Eco.Handles
{
  public interface IRooted
  {
    bool IsRootLinkedTo(IElementHandle handle);
  }
}
