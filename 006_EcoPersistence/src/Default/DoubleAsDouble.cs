using System;
using System.Data;
using System.Globalization;

namespace Eco.Persistence.Default {
  /// <summary>
  /// Maps a Double to a DOUBLE PRECISION column, with <b>DbType.Double</b>.
  /// </summary>
  public sealed class DoubleAsDouble: AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping,
    IDefaultReverseMapping {
    /// <inheritdoc />
    public Type ValueType() {
      return typeof(double);
    }

    /// <inheritdoc />
    public string ColumnType(int length) {
      return "DOUBLE PRECISION";
    }

    /// <inheritdoc />
    public void ValueToParameter(object value, IDataParameter parameter) {
      EnsureType(value, typeof(double));
      MappingUtils.SetParameter(parameter, DbType.Double, value);
    }

    /// <inheritdoc />
    public void StringToParameter(string value, IDataParameter parameter) {
      ValueToParameter(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture), parameter);
    }

    /// <summary>A Single or Decimal from the provider becomes a Double too.</summary>
    public override object ColumnToValue(object columnValue) {
      if (MappingUtils.IsNull(columnValue))
        return null;
      return Convert.ToDouble(columnValue, CultureInfo.InvariantCulture);
    }
  }
}
