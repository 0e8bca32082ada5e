using System;

namespace Eco.Persistence.Default {
  /// <summary>
  /// A mapping that tells which attribute type it serves, so a column can be mapped back to one.
  /// </summary>
  public interface IDefaultReverseMapping {
    Type ValueType();
  }
}
