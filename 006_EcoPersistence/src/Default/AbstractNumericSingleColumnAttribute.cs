using System;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Default {
  /// <summary>
  /// Base of the mappers of numbers, whose modeled default is already their SQL literal.
  /// </summary>
  public abstract class AbstractNumericSingleColumnAttribute: AbstractSingleColumnAttribute {
    /// <summary>The modeled value, unchanged.</summary>
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
      return modeledValue;
    }
  }
}
