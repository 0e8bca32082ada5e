using System;
using System.Data;
using System.Globalization;

namespace Eco.Persistence.Default {
  /// <summary>
  /// Maps an Int32 to an INTEGER column, with <b>DbType.Int32</b>.
  /// </summary>
  public sealed class Int32AsInteger: AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping,
    IDefaultReverseMapping {
    /// <inheritdoc />
    public Type ValueType() {
      return typeof(int);
    }

    /// <inheritdoc />
    public string ColumnType(int length) {
      return "INTEGER";
    }

    /// <inheritdoc />
    public void ValueToParameter(object value, IDataParameter parameter) {
      EnsureType(value, typeof(int));
      MappingUtils.SetParameter(parameter, DbType.Int32, value);
    }

    /// <inheritdoc />
    public void StringToParameter(string value, IDataParameter parameter) {
      ValueToParameter(int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture), parameter);
    }

    /// <summary>Any integer the provider returns (Int16, Int32, Int64) becomes an Int32.</summary>
    public override object ColumnToValue(object columnValue) {
      if (MappingUtils.IsNull(columnValue))
        return null;
      return Convert.ToInt32(columnValue, CultureInfo.InvariantCulture);
    }
  }
}
