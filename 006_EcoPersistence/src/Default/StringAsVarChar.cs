using System;
using System.Data;
using System.Globalization;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Default {
  /// <summary>
  /// Maps a string to a VARCHAR column of the attribute's length, with <b>DbType.String</b>.
  /// </summary>
  public sealed class StringAsVarChar: AbstractSingleColumnAttribute, ISingleColumnAttributemapping,
    IDefaultReverseMapping {
    /// <summary>The length of the column when the model gives none.</summary>
    private const int DefaultLength = 255;

    /// <inheritdoc />
    public Type ValueType() {
      return typeof(string);
    }

    /// <inheritdoc />
    public string ColumnType(int length) {
      return string.Format(CultureInfo.InvariantCulture, "VARCHAR({0})", length > 0 ? length : DefaultLength);
    }

    /// <summary>The modeled value, unchanged, as StringAsBlob does.</summary>
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
      return modeledValue;
    }

    /// <inheritdoc />
    public void ValueToParameter(object value, IDataParameter parameter) {
      EnsureType(value, typeof(string));
      MappingUtils.SetParameter(parameter, DbType.String, value);
    }

    /// <inheritdoc />
    public void StringToParameter(string value, IDataParameter parameter) {
      ValueToParameter(value, parameter);
    }

    /// <inheritdoc />
    public override object ColumnToValue(object columnValue) {
      if (MappingUtils.IsNull(columnValue))
        return null;
      return Convert.ToString(columnValue, CultureInfo.InvariantCulture);
    }
  }
}
