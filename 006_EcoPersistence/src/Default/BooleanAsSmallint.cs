using System;
using System.Data;
using System.Globalization;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Default {
  /// <summary>
  /// Maps a Boolean to a SMALLINT column holding 1 for true and 0 for false, with
  /// <b>DbType.Int16</b>.
  /// </summary>
  public sealed class BooleanAsSmallint: AbstractSingleColumnAttribute, ISingleColumnAttributemapping,
    IDefaultReverseMapping {
    /// <inheritdoc />
    public Type ValueType() {
      return typeof(bool);
    }

    /// <inheritdoc />
    public string ColumnType(int length) {
      return "SMALLINT";
    }

    /// <summary>1 or 0 for a modeled True or False (or 1 or 0).</summary>
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
      if (string.IsNullOrEmpty(modeledValue))
        return modeledValue;
      return ConvertStringToBoolean(modeledValue) ? "1" : "0";
    }

    /// <inheritdoc />
    public void ValueToParameter(object value, IDataParameter parameter) {
      EnsureType(value, typeof(bool));
      object columnValue = null;
      if (!MappingUtils.IsNull(value))
        columnValue = (short)((bool)value ? 1 : 0);
      MappingUtils.SetParameter(parameter, DbType.Int16, columnValue);
    }

    /// <inheritdoc />
    public void StringToParameter(string value, IDataParameter parameter) {
      ValueToParameter(ConvertStringToBoolean(value), parameter);
    }

    /// <summary>Any number other than 0 is true; a Boolean column value is taken as it is.</summary>
    public override object ColumnToValue(object columnValue) {
      if (MappingUtils.IsNull(columnValue))
        return null;
      return Convert.ToBoolean(columnValue, CultureInfo.InvariantCulture);
    }

    /// <summary>True or False in any case, or 1 or 0.</summary>
    private static bool ConvertStringToBoolean(string value) {
      string trimmed = value.Trim();
      if (trimmed == "1")
        return true;
      if (trimmed == "0")
        return false;
      return bool.Parse(trimmed);
    }
  }
}
