/*
 * Describes a nesting: its columns, flags for adding default properties and nestings, and where
 * null rows go.
 */
using System.Collections;

namespace Eco.Handles
{
  public interface INesting
  {
    IEnumerable Columns { get;}
    bool AddDefaultProperties { get; }
    bool AddDefaultNestings { get; }
    NullRowMode NullRowMode { get; }
  }
}
