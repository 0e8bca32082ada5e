using System;
using System.Data;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Default {
  /// <summary>
  /// Maps the values of one attribute type to one database column: the column's SQL type, and the
  /// conversions between the value and a command parameter or a value read from the column.
  /// </summary>
  public interface ISingleColumnAttributemapping {
    /// <summary>The SQL type of the column; length is the attribute's modeled length.</summary>
    string ColumnType(int length);
    /// <summary>Sets the parameter's type and value; null becomes DBNull.</summary>
    void ValueToParameter(object value, IDataParameter parameter);
    /// <summary>Sets the parameter from the value's string form, such as a modeled default.</summary>
    void StringToParameter(string value, IDataParameter parameter);
    /// <summary>The value for what the column holds; DBNull becomes null.</summary>
    object ColumnToValue(object columnValue);
    /// <summary>True when the column holds the value.</summary>
    bool IsEqual(object value, object columnValue);
    /// <summary>The SQL literal for a modeled default value.</summary>
    string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig);
  }
}
