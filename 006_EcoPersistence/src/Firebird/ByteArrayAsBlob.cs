/*
 * Maps byte-array attributes to an untyped Firebird BLOB column, whatever length is requested.
 * Writing sets the parameter type to Binary and stores null as DBNull, while reading turns DBNull
 * or null back into null, so a null value round-trips. Values cannot be supplied as strings.
 */
using System;
using System.Data;
using Eco.Persistence;
using Eco.Persistence.Default;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;

namespace Eco.Persistence.Firebird {
	/// <summary>
	/// ByteArrayAsBlob is a <see cref="AbstractSingleColumnAttribute"/> that uses the FirebirdSql ADO.NET 
  /// <see cref="IDataParameter.DbType"/> <b>DbType.Binary</b>.
	/// </summary>
  public class ByteArrayAsBlob: AbstractSingleColumnAttribute, ISingleColumnAttributemapping,
		IDefaultReverseMapping {
    /// <inheritdoc />
    public string ColumnType(int length) {
      return "BLOB";
    }
    /// <inheritdoc />
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
      // The modeled default is used as the database default text without change.
      return modeledValue;
    }

    /// <inheritdoc />
    public void StringToParameter(string value, IDataParameter parameter) {
			// Any string input throws, so byte-array values reach a parameter only through
			// ValueToParameter.
			throw new InvalidOperationException("AbstractByteArrayAsFirebirdBlob.StringToParameter: Cannot Convert String To ByteArray");
    }

		/// <inheritdoc />
		public override object ColumnToValue(object columnValue) {
			EnsureType(columnValue, typeof(byte[]));
			if (System.DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
    /// <inheritdoc />
    public override bool IsEqual(object value, object columnValue) {
      // The column value is passed through ColumnToValue first, so a DBNull column is compared as
      // null.
      return MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
    }

    /// <inheritdoc />
    public Type ValueType() {
      return typeof(System.Byte[]);
    }

    /// <inheritdoc />
    public void ValueToParameter(object value, IDataParameter parameter) {
			EnsureType(value, typeof(byte[]));
			parameter.DbType = System.Data.DbType.Binary;
			if (value == null)
				parameter.Value = System.DBNull.Value;
			else
				parameter.Value = value;
		}
  }
}
