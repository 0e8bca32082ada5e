using System;
using System.Data;
using System.Globalization;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Default {
  /// <summary>
  /// Maps a DateTime to a TIMESTAMP column, with <b>DbType.DateTime</b>.
  /// </summary>
  public sealed class DateTimeAsTimeStamp: AbstractSingleColumnAttribute, ISingleColumnAttributemapping,
    IDefaultReverseMapping {
    /// <inheritdoc />
    public Type ValueType() {
      return typeof(DateTime);
    }

    /// <inheritdoc />
    public string ColumnType(int length) {
      return "TIMESTAMP";
    }

    /// <summary>
    /// A modeled date, written with the configuration's DateTimeFormat; a value that is not a date
    /// (such as CURRENT_TIMESTAMP) is taken as SQL and returned unchanged.
    /// </summary>
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
      DateTime date;
      if (!DateTime.TryParse(modeledValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        return modeledValue;
      return date.ToString(sqlDatabaseConfig.DateTimeFormat, CultureInfo.InvariantCulture);
    }

    /// <inheritdoc />
    public void ValueToParameter(object value, IDataParameter parameter) {
      EnsureType(value, typeof(DateTime));
      MappingUtils.SetParameter(parameter, DbType.DateTime, value);
    }

    /// <inheritdoc />
    public void StringToParameter(string value, IDataParameter parameter) {
      ValueToParameter(DateTime.Parse(value, CultureInfo.InvariantCulture), parameter);
    }

    /// <summary>Equal to the 1/10000 second that the column keeps.</summary>
    public override bool IsEqual(object value, object columnValue) {
      return MappingUtils.TimestampsAreEqual(value, columnValue);
    }

    /// <inheritdoc />
    public override object ColumnToValue(object columnValue) {
      if (MappingUtils.IsNull(columnValue))
        return null;
      return Convert.ToDateTime(columnValue, CultureInfo.InvariantCulture);
    }
  }
}
