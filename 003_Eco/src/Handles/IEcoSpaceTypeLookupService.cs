/*
 * Resolves a name string to a Type through a single lookup method.
 */
using System;

namespace Eco.Handles
{
  public interface IEcoSpaceTypeLookupService
  {
    Type GetEcoSpaceType(string name);
  }
}
