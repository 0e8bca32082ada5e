/*
 * Exposes an Eco type system together with a flag telling whether it is hooked up.
 */
using Eco.UmlRt;

namespace Eco.Handles
{
  public interface IHasTypeSystem
  {
    IEcoTypeSystem TypeSystem { get; }
    bool IsHookedUp { get; }
  }
}
