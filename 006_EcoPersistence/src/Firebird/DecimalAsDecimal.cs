/*
 * Maps decimal attributes to Firebird DECIMAL columns and converts values for command parameters
 * and back. Precision is capped at 18 in both ColumnType overloads. Writing rejects a null
 * parameter, sets the type to Decimal and stores null as DBNull. Reading turns DBNull or null into
 * null and otherwise returns the value unchanged.
 */
using System;
using System.Data;
using System.Globalization;
using Eco.Persistence;
using Eco.Persistence.Default;
using Eco.Persistence.Connection;

namespace Eco.Persistence.Firebird {
	/// <summary>
	/// DecimalAsDecimal is a <see cref="AbstractNumericSingleColumnAttribute"/>
	/// that uses the FirebirdSql ADO.NET <see cref="IDataParameter.DbType"/> 
  /// <b>DbType.Decimal</b>.
	/// </summary>
	public sealed class DecimalAsDecimal: AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping,
		IDefaultReverseMapping, INumericAttributeMapping {
    /// <inheritdoc />
    public Type ValueType() {
      return typeof(System.Decimal);
    }

    /// <inheritdoc />
    public string ColumnType(int length) {
			// The length becomes the precision, capped at 18, with a fixed scale of 2: a length of
			// 10 gives DECIMAL(10,2), and a length of 30 gives DECIMAL(18,2).
			return string.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},2)", Math.Min(length,18));
    }

		/// <inheritdoc />
		public string ColumnType(int precision, int scale) {
			// Only precision is capped and scale is written as given, so precision 30 with scale 4
			// gives DECIMAL(18,4).
			return string.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},{1})", Math.Min(precision, 18), scale);
		}
		
		/// <inheritdoc />
    public void ValueToParameter(object value, IDataParameter parameter) {
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(decimal));
			parameter.DbType = DbType.Decimal;
			if (value == null)
				parameter.Value = System.DBNull.Value;
			else
				parameter.Value = value;
    }

    /// <inheritdoc />
    public void StringToParameter(string value, IDataParameter parameter) {
      // The string is converted by MappingUtils.ConvertStringToDecimal and then follows the same
      // path as a decimal value.
      ValueToParameter(MappingUtils.ConvertStringToDecimal(value), parameter);
    }

    /// <inheritdoc />
    public override object ColumnToValue(object columnValue) {
			EnsureType(columnValue, typeof(decimal));
			if (System.DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
  }
}
