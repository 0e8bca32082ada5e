using System;

namespace Eco.Persistence.Default {
  /// <summary>
  /// A mapping whose column type also takes a precision and a scale.
  /// </summary>
  public interface INumericAttributeMapping {
    string ColumnType(int precision, int scale);
  }
}
