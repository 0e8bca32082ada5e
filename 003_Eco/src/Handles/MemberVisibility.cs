/*
 * Sets how far member listing reaches: all members, protected or higher, or public only.
 */
namespace Eco.Handles
{
  public enum MemberVisibility
  {
    AllMembers, ProtectedOrHigher, PublicOnly
  }
}
