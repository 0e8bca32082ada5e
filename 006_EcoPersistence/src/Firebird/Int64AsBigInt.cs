/*
 * Maps long attributes to Firebird BIGINT columns, ignoring any requested length. Writing rejects
 * a null parameter, sets the type to Int64 and stores null as DBNull. Reading turns DBNull or null
 * into null and otherwise unboxes the value to long. String input is converted by MappingUtils
 * before it takes the same write path.
 */
using System;
using Eco.Persistence;
using Eco.Persistence.Default;
using Eco.Persistence.Connection;
using System.Data;

namespace Eco.Persistence.Firebird {
	/// <summary>
  /// Int64AsBigInt is a <see cref="AbstractNumericSingleColumnAttribute"/> that uses the 
  /// Firebird ADO.NET <see cref="IDataParameter.DbType"/> <b>DbType.Int64</b>.
	/// </summary>
	public sealed class Int64AsBigInt: AbstractNumericSingleColumnAttribute,
		ISingleColumnAttributemapping, IDefaultReverseMapping {
    /// <inheritdoc />
    public Type ValueType() {
      return typeof(System.Int64);
    }
    /// <inheritdoc />
    public string ColumnType(int length) {
      return "BIGINT";
    }
    /// <inheritdoc />
    public void ValueToParameter(object value, IDataParameter parameter) {
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(long));
			parameter.DbType = DbType.Int64;
			if (value == null)
				parameter.Value = System.DBNull.Value;
			else
				parameter.Value = value;
		}

    /// <inheritdoc />
    public void StringToParameter(string value, IDataParameter parameter) {
      ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
    }

		/// <inheritdoc />
		public override object ColumnToValue(object columnValue) {
			EnsureType(columnValue, typeof(long));
			// The final cast unboxes, which succeeds only when the column value is a boxed long.
			if (System.DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return (long)columnValue;
		}
  }
}
