using System;
using System.Collections.Generic;
using System.Data;

namespace Eco.Persistence.Connection {
  /// <summary>
  /// A database as a persistence mapper uses it: its schema, commands with parameters, and one
  /// transaction at a time.
  /// </summary>
  public interface IDatabase {
    /// <summary>The user tables whose names match the pattern; an empty pattern gives all.</summary>
    IList<string> AllTableNames(string pattern);
    /// <summary>Rows of ColumnName and IndexName for the indexes of the table.</summary>
    DataTable GetIndexDefsForTable(string tableName);
    bool AlwaysReadInTransactions { get; }
    bool InTransaction { get; }
    void StartTransaction();
    void Commit();
    void RollBack();
    /// <summary>A command whose parameters are named @name in its text.</summary>
    IDbCommand CreateCommand(string commandText);
    int ExecuteNonQuery(IDbCommand command);
    /// <summary>Reads all the rows the command selects.</summary>
    DataTable ExecuteQuery(IDbCommand command);
    void Close();
  }
}
