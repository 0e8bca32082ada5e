/*
 * Wraps an ADO.NET DbConnection as an IDatabase that holds at most one transaction, which every
 * executed command joins. Both ExecuteNonQuery and ExecuteQuery go through Prepare, which opens
 * the connection if needed, attaches the current transaction and lets a subclass rewrite the text
 * and parameters in HandleCommandParameters. RemoveUnusedVariables and
 * ConvertParametersToQuestionMarks are helpers for such overrides. Close rolls back any open
 * transaction before closing the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Connection {
  /// <summary>
  /// An <see cref="IDatabase"/> over an ADO.NET connection. An engine's subclass reads the schema
  /// its own way and may rewrite the parameters of each command before it runs.
  /// </summary>
  public abstract class Ado2IDatabaseImpl: IDatabase {
    private static readonly Regex s_ParameterName = new Regex(@"@\w+");
    private DbConnection m_Connection;
    private SqlDatabaseConfig m_Config;
    /// <summary>
    /// Null when no transaction is open; InTransaction and RollBack test this.
    /// </summary>
    private DbTransaction m_Transaction;

    protected Ado2IDatabaseImpl(DbConnection connection, SqlDatabaseConfig config) {
      if (connection == null)
        throw new ArgumentNullException("connection");
      m_Connection = connection;
      m_Config = config;
    }

    public DbConnection Connection {
      get { return m_Connection; }
    }

    public SqlDatabaseConfig Config {
      get { return m_Config; }
    }

    public void EnsureConnected() {
      if (Connection.State != ConnectionState.Open)
        Connection.Open();
    }

    /// <summary>An empty table with the columns that GetIndexDefsForTable returns.</summary>
    protected DataTable CreateIndexDefsTable() {
      DataTable result = new DataTable();
      result.Columns.Add("ColumnName", typeof(string));
      result.Columns.Add("IndexName", typeof(string));
      return result;
    }

    public abstract DataTable GetIndexDefsForTable(string tableName);

    public abstract IList<string> AllTableNames(string pattern);

    public virtual bool AlwaysReadInTransactions {
      get { return false; }
    }

    public bool InTransaction {
      get { return m_Transaction != null; }
    }

    public void StartTransaction() {
      // Only one transaction at a time; a second start throws instead of nesting.
      if (InTransaction)
        throw new InvalidOperationException("A transaction is already started");
      EnsureConnected();
      m_Transaction = Connection.BeginTransaction();
    }

    public void Commit() {
      m_Transaction.Commit();
      m_Transaction.Dispose();
      // Cleared so that a new transaction can be started and commands stop joining this one.
      m_Transaction = null;
    }

    public void RollBack() {
      // With no transaction this does nothing, so Close can always call it.
      if (!InTransaction)
        return;
      m_Transaction.Rollback();
      m_Transaction.Dispose();
      m_Transaction = null;
    }

    public IDbCommand CreateCommand(string commandText) {
      EnsureConnected();
      DbCommand command = Connection.CreateCommand();
      command.CommandText = commandText;
      return command;
    }

    public int ExecuteNonQuery(IDbCommand command) {
      Prepare(command);
      return command.ExecuteNonQuery();
    }

    /// <summary>
    /// Reads every row; on an engine that always reads in transactions, a read outside one gets
    /// its own.
    /// </summary>
    public DataTable ExecuteQuery(IDbCommand command) {
      // A query inside the caller's transaction gets no own one, so it neither commits nor rolls
      // back the caller's work.
      bool ownTransaction = AlwaysReadInTransactions && !InTransaction;
      if (ownTransaction)
        StartTransaction();
      try {
        Prepare(command);
        DataTable result = new DataTable();
        using (IDataReader reader = command.ExecuteReader()) {
          for (int i = 0; i < reader.FieldCount; i++)
            result.Columns.Add(reader.GetName(i), typeof(object));
          // Reused for every row; Rows.Add copies the values into the new row.
          object[] values = new object[reader.FieldCount];
          while (reader.Read()) {
            reader.GetValues(values);
            result.Rows.Add(values);
          }
        }
        if (ownTransaction)
          Commit();
        return result;
      } catch {
        // Only a transaction started here is rolled back; the exception is then rethrown.
        if (ownTransaction)
          RollBack();
        throw;
      }
    }

    public void Close() {
      RollBack();
      Connection.Close();
    }

    private void Prepare(IDbCommand command) {
      EnsureConnected();
      // Set at execution, not creation, so a command joins whatever transaction is open when it
      // runs.
      command.Transaction = m_Transaction;
      command.CommandText = HandleCommandParameters(command.CommandText, command.Parameters);
    }

    /// <summary>The command text to run; parameters are named @name in it.</summary>
    protected virtual string HandleCommandParameters(string commandText, IDataParameterCollection parameters) {
      return commandText;
    }

    /// <summary>Drops the parameters that the text does not name.</summary>
    protected void RemoveUnusedVariables(string commandText, IDataParameterCollection parameters) {
      HashSet<string> used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      foreach (Match m in s_ParameterName.Matches(commandText))
        used.Add(m.Value);
      // Walks backwards so that RemoveAt does not shift indexes still to be checked.
      for (int i = parameters.Count - 1; i >= 0; i--)
        if (!used.Contains(ParameterName((IDataParameter)parameters[i])))
          parameters.RemoveAt(i);
    }

    /// <summary>
    /// Replaces each @name in the text by a question mark, and puts the parameters in the order
    /// of their marks.
    /// </summary>
    protected string ConvertParametersToQuestionMarks(string commandText, IDataParameterCollection parameters) {
      // Keys always start with @ (see ParameterName) and ignore case, matching the regex hits.
      Dictionary<string, IDataParameter> byName = new Dictionary<string, IDataParameter>(StringComparer.OrdinalIgnoreCase);
      foreach (IDataParameter p in parameters)
        byName[ParameterName(p)] = p;
      List<IDataParameter> ordered = new List<IDataParameter>();
      // For "a = @x or b = @y or c = @x" this gives "a = ? or b = ? or c = ?" with ordered x, y,
      // x; a mark with no parameter makes the lookup throw KeyNotFoundException.
      string result = s_ParameterName.Replace(commandText, delegate(Match m) {
        ordered.Add(byName[m.Value]);
        return "?";
      });
      parameters.Clear();
      foreach (IDataParameter p in ordered)
        parameters.Add(p);
      return result;
    }

    private static string ParameterName(IDataParameter parameter) {
      // Makes "id" and "@id" both "@id", the form found in the text.
      return parameter.ParameterName.StartsWith("@") ? parameter.ParameterName : "@" + parameter.ParameterName;
    }
  }
}
