/*
 * Adapts the generic ADO.NET database layer to Firebird by reading table and index metadata
 * through the connection's GetSchema collections and reshaping it into the forms the base class
 * expects. Index rows are copied one by one into the table built by CreateIndexDefsTable. Table
 * listings drop rows whose type is SYSTEM_TABLE. Command text has unused variables removed before
 * named parameters are turned into question marks, and reads are reported as always needing a
 * transaction.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Eco.Persistence;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Connection {
  /// <summary>
  /// FirebirdIDatabaseImpl is an <see cref="Ado2IDatabaseImpl"/> extension for 
  /// Firebird databases.
  /// </summary>
  public sealed class FirebirdIDatabaseImpl: Ado2IDatabaseImpl {
    /// <inheritdoc />
    public FirebirdIDatabaseImpl(DbConnection connection, SqlDatabaseConfig config): 
      base(connection, config) {
    }
    /// <inheritdoc />
    public override DataTable GetIndexDefsForTable(string tableName) {
      // should return DataRows with the following columns
      // ColumnName and IndexName
      DataTable result = CreateIndexDefsTable();
      // The table name goes in the third restriction slot, so only index columns of that table are
      // requested; each returned row becomes one ColumnName/IndexName pair, and a table with no
      // index columns yields an empty result.
      DataTable data = Connection.GetSchema("INDEXCOLUMNS", new string[] { null, null, tableName });
      foreach (DataRow dr in data.Rows) {
        DataRow newRow = result.NewRow();
        newRow["ColumnName"] = dr["COLUMN_NAME"];
        newRow["IndexName"] = dr["CONSTRAINT_NAME"];
        result.Rows.Add(newRow);
      }
      return result;
    }

    /// <summary>
    /// Turns DBNull into an empty string so AllTableNames can compare plain strings; a row whose
    /// TABLE_TYPE is DBNull therefore counts as a user table.
    /// </summary>
    private string GetString(DataRow dr, string key) {
      object o = dr[key];
      if (o == System.DBNull.Value)
        return "";
      return o.ToString();
    }

    /// <inheritdoc />
    public override IList<string> AllTableNames(string pattern) {
      EnsureConnected();
      // restriction #2 is specifying a pattern for the name of the database objects
      IList<string> result = new List<string>();
      string[] restrictions = new string[] { null, null, null };
      // An empty pattern leaves all three restrictions null, which asks for every table; a null
      // pattern is not equal to "" and so is passed on as the restriction.
      if (pattern != "")
        restrictions[2] = pattern;

      DataTable data = Connection.GetSchema("TABLES", restrictions);
      foreach (DataRow dr in data.Rows) {
        string name = GetString(dr, "TABLE_NAME");
        string type = GetString(dr, "TABLE_TYPE");
        if (type != "SYSTEM_TABLE")
          result.Add(name);
      }
      return result;
    }

    /// <inheritdoc />
    public override bool AlwaysReadInTransactions {
      get { return true; }
    }
    /// <inheritdoc />
    protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters) {
      // Both steps work on the same text and collection in this order, and the text returned is
      // the converted one.
      RemoveUnusedVariables(commandText, parameters);
      return ConvertParametersToQuestionMarks(commandText, parameters);
    }
	}
}
