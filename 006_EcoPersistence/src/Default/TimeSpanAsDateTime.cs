using System;
using System.Data;
using System.Globalization;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Default {
  /// <summary>
  /// Maps a TimeSpan to a TIMESTAMP column that holds the base date 1899-12-30 plus the span,
  /// with <b>DbType.DateTime</b>.
  /// </summary>
  public sealed class TimeSpanAsDateTime: AbstractSingleColumnAttribute, ISingleColumnAttributemapping,
    IDefaultReverseMapping {
    /// <summary>The date that a span of zero is stored as.</summary>
    public static readonly DateTime BaseDate = new DateTime(1899, 12, 30);

    /// <inheritdoc />
    public Type ValueType() {
      return typeof(TimeSpan);
    }

    /// <inheritdoc />
    public string ColumnType(int length) {
      return "TIMESTAMP";
    }

    /// <summary>
    /// A modeled span, as its date written with the configuration's DateTimeFormat; a value that
    /// is not a span is taken as SQL and returned unchanged.
    /// </summary>
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
      TimeSpan span;
      if (!TimeSpan.TryParse(modeledValue, CultureInfo.InvariantCulture, out span))
        return modeledValue;
      return (BaseDate + span).ToString(sqlDatabaseConfig.DateTimeFormat, CultureInfo.InvariantCulture);
    }

    /// <inheritdoc />
    public void ValueToParameter(object value, IDataParameter parameter) {
      EnsureType(value, typeof(TimeSpan));
      object columnValue = null;
      if (!MappingUtils.IsNull(value))
        columnValue = BaseDate + (TimeSpan)value;
      MappingUtils.SetParameter(parameter, DbType.DateTime, columnValue);
    }

    /// <inheritdoc />
    public void StringToParameter(string value, IDataParameter parameter) {
      ValueToParameter(TimeSpan.Parse(value, CultureInfo.InvariantCulture), parameter);
    }

    /// <summary>Equal to the 1/10000 second that the column keeps.</summary>
    public override bool IsEqual(object value, object columnValue) {
      return MappingUtils.TimestampsAreEqual(MappingUtils.IsNull(value) ? null : (object)(BaseDate + (TimeSpan)value), columnValue);
    }

    /// <inheritdoc />
    public override object ColumnToValue(object columnValue) {
      if (MappingUtils.IsNull(columnValue))
        return null;
      return Convert.ToDateTime(columnValue, CultureInfo.InvariantCulture) - BaseDate;
    }
  }
}
