/*
 * Maps string attributes to Firebird text BLOB columns (BLOB SUB_TYPE 1), whatever length is
 * requested. Strings go into parameters as they are, with null written as DBNull, and
 * StringToParameter simply reuses that path. Reading turns DBNull or null back into null.
 */
using System;
using System.Data;
using Eco.Persistence;
using Eco.Persistence.Default;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;

namespace Eco.Persistence.Firebird {
	/// <summary>
	/// StringAsBlob is a <see cref="AbstractSingleColumnAttribute"/> that uses
	/// the FirebirdSql ADO.NET <see cref="IDataParameter.DbType"/> <b>DbType.String</b>.
	/// </summary>
  public class StringAsBlob: AbstractSingleColumnAttribute, ISingleColumnAttributemapping,
		IDefaultReverseMapping {
    /// <inheritdoc />
    public string ColumnType(int length) {
      return "BLOB SUB_TYPE 1";
    }
    /// <inheritdoc />
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
      // The modeled default is used as the database default text without change.
      return modeledValue;
    }

    /// <inheritdoc />
    public void StringToParameter(string value, IDataParameter parameter) {
      ValueToParameter(value, parameter);
    }

		/// <inheritdoc />
		public override object ColumnToValue(object columnValue) {
			EnsureType(columnValue, typeof(string));
			if (System.DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return (string)columnValue;
		}

    /// <inheritdoc />
    public Type ValueType() {
      return typeof(string);
    }

    /// <inheritdoc />
    public void ValueToParameter(object value, IDataParameter parameter) {
			EnsureType(value, typeof(string));
			// No DbType is assigned here, so the parameter's DbType is left as it was.
			if (value == null)
				parameter.Value = System.DBNull.Value;
			else
				parameter.Value = (string)value;
		}
  }
}
