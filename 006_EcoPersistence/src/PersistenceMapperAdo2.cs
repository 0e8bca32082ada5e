/*
 * Before any fetch or update, GetPersistenceMapper must run: it checks the connection, creates the
 * database wrapper, and fills the class, table, column and type-code dictionaries that every later
 * call reads. Fetch groups the ids by class, reads each table of a class's chain by key, and reads
 * the rows of other tables that point back at an object. It then looks up the exact class of every
 * linked object in one more query per target class. Update checks the optimistic-locking
 * precondition, takes the next version, hands out keys for new objects, and inserts, updates or
 * deletes rows table by table, all inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.Default;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Persistence {
  /// <summary>
  /// A persistence mapper that stores objects in a relational database through ADO.NET. Each
  /// persistent class has a table, keyed by ECO_ID, with ECO_TYPE (the object's class, by the
  /// number that the ECO_TYPE table gives its name, so that a changed model keeps its data) and
  /// ECO_TIMESTAMP (the version that last wrote it), and a column for each of its own stored
  /// members: attributes through the column mappers of <see cref="SqlDatabaseConfig"/>, and single
  /// association ends as the key of the object linked to. An object has a row in the table of its
  /// class and of each persistent superclass. ECO_ID holds the last key given out, ECO_VERSION
  /// the time of each update. Missing tables and link indexes are made when the mapper is handed out.
  /// </summary>
  public abstract class PersistenceMapperAdo2: PersistenceMapper, IPersistenceMapper {
    /// <summary>
    /// These names serve as column names and, in EnsureSchema, also as the names of the ECO_ID and
    /// ECO_TYPE tables.
    /// </summary>
    private const string IdColumn = "ECO_ID";
    private const string TypeColumn = "ECO_TYPE";
    private const string TimestampColumn = "ECO_TIMESTAMP";
    /// <summary>
    /// The number of keys bound as parameters in one IN (...) list; QueryForKeys splits larger key
    /// sets into several selects of at most this size.
    /// </summary>
    private const int MaxIdsInCommand = 500;

    /// <summary>
    /// One stored member of a class: an attribute, or the single end of an association, whose
    /// column holds the key of the linked object. Feature is the member, and Name is its column
    /// name as made by Identifier.
    /// </summary>
    private class ColumnMapping {
      public IStructuralFeature Feature;
      public string Name;
      /// <summary>The column of a single end's position in its ordered opposite end, or null.</summary>
      public string OrderName;
      /// <summary>Null for an association end.</summary>
      public ISingleColumnAttributemapping Mapping;
    }

    /// <summary>A single link read, whose target is known by its key until its class is read.</summary>
    private class LinkRead {
      public ObjectContents Contents;
      /// <summary>
      /// The member's index in the owner class's AllStructuralFeatures, which is the index that
      /// ObjectContents.SetMember takes.
      /// </summary>
      public int Member;
      public object Key;
      /// <summary>
      /// The value of the end's order column, or -1 when the end has no order column or the column
      /// is NULL.
      /// </summary>
      public int OrderNo;
    }

    /// <summary>
    /// Columns holds only the members the class declares itself; inherited members live in the
    /// tables of the superclasses, which Chain collects.
    /// </summary>
    private class TableMapping {
      public IClass Class;
      public string Name;
      public List<ColumnMapping> Columns = new List<ColumnMapping>();
    }

    private SqlDatabaseConfig m_SqlDatabaseConfig = new SqlDatabaseConfig();
    private DbConnection m_DbConnection;
    private IDatabase m_Database;
    /// <summary>
    /// Every class of the type system by InternalIndex, persistent or not; ClassById reads it to
    /// turn an ObjectId's ClassId into its class.
    /// </summary>
    private Dictionary<int, IClass> m_Classes;
    /// <summary>
    /// Only persistent classes have an entry here, so a failed lookup in Chain means a class with
    /// no table.
    /// </summary>
    private Dictionary<IClass, TableMapping> m_Tables;
    /// <summary>
    /// Lets Fetch find the column of the opposite end when an end is not stored in its own object.
    /// </summary>
    private Dictionary<IStructuralFeature, ColumnMapping> m_Columns;
    /// <summary>The ECO_TYPE number of each class id, and the class id of each number.</summary>
    private Dictionary<int, int> m_TypeCodes, m_ClassIdsByCode;

    /// <summary>The type of connection this mapper's engine takes.</summary>
    protected abstract Type ConnectionType();

    /// <summary>
    /// Called once from GetPersistenceMapper with the connection already checked against
    /// ConnectionType.
    /// </summary>
    protected abstract IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config);

    public SqlDatabaseConfig SqlDatabaseConfig {
      get { return m_SqlDatabaseConfig; }
    }

    public DbConnection DbConnection {
      get { return m_DbConnection; }
      set { m_DbConnection = value; }
    }

    /// <summary>
    /// Maps the type system's persistent classes to tables, makes the tables and indexes that the
    /// database lacks, and hands out this mapper.
    /// </summary>
    public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService) {
      // The order below matters: EnsureSchema needs both m_Database and the mappings that
      // BuildMappings fills.
      if (DbConnection == null)
        throw new InvalidOperationException(GetType().Name + ": no connection is set");
      if (!ConnectionType().IsInstanceOfType(DbConnection))
        throw new InvalidOperationException(string.Format("{0}: the connection must be a {1}", GetType().Name, ConnectionType().Name));
      // A new database wrapper is made on each call, so calling this again replaces the one held
      // before.
      m_Database = InternalCreateIDatabase(DbConnection, SqlDatabaseConfig);
      BuildMappings(typeSystemService.TypeSystem);
      EnsureSchema();
      return this;
    }

    /// <summary>
    /// The argument is not used; whatever database this mapper holds is closed.
    /// </summary>
    public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper) {
      if (m_Database != null)
        m_Database.Close();
    }

    #region Mapping

    /// <summary>
    /// Upper-cases the name, adds "_" when the configuration counts the result as a keyword, and
    /// cuts it to maxLength. For example, "Customer" becomes "CUSTOMER", and with a maximum of 5 it
    /// becomes "CUSTO".
    /// </summary>
    private string Identifier(string name, int maxLength) {
      string result = name.ToUpperInvariant();
      if (SqlDatabaseConfig.IsKeyword(result))
        result += "_";
      return result.Length > maxLength ? result.Substring(0, maxLength) : result;
    }

    private string Identifier(string name) {
      return Identifier(name, SqlDatabaseConfig.MaxDbIdentifierLength);
    }

    /// <summary>
    /// The dictionaries are rebuilt from scratch, so no mapping is left over from an earlier type
    /// system.
    /// </summary>
    private void BuildMappings(IEcoTypeSystem typeSystem) {
      m_Classes = new Dictionary<int, IClass>();
      m_Tables = new Dictionary<IClass, TableMapping>();
      m_Columns = new Dictionary<IStructuralFeature, ColumnMapping>();
      foreach (IClass c in typeSystem.AllClasses) {
        m_Classes[c.InternalIndex] = c;
        if (!c.Persistent)
          continue;
        TableMapping table = new TableMapping();
        table.Class = c;
        table.Name = Identifier(c.Name);
        foreach (IStructuralFeature feature in c.AllStructuralFeatures) {
          // A column is made only for a persistent, non-derived member stored in the object and
          // declared by this class itself. Inherited members are skipped here because the
          // superclass's table holds them.
          if (feature.Owner != c || !feature.Persistent || feature.IsDerived || !feature.IsStoredInObject)
            continue;
          ColumnMapping column = new ColumnMapping();
          column.Feature = feature;
          column.Name = Identifier(feature.Name);
          IAssociationEnd end = feature as IAssociationEnd;
          if (end != null) {
            // A multi end has no column; Fetch reads it from the opposite end's column instead.
            if (!end.Multiplicity.IsSingle)
              continue;
            // The single end gets an extra order column when the other end is ordered, so the
            // object's position in that ordered list can be stored.
            if (end.OppositeEnd != null && end.OppositeEnd.Ordering == OrderingKind.Ordered)
              column.OrderName = Identifier(feature.Name + "_ORDER");
          } else
            column.Mapping = AttributeMapping(feature);
          table.Columns.Add(column);
          m_Columns[feature] = column;
        }
        m_Tables[c] = table;
      }
    }

    /// <summary>
    /// The column mapper named by the attribute's Eco.PMapper tagged value, or else the one of its
    /// type; an enum is stored as its number.
    /// </summary>
    private ISingleColumnAttributemapping AttributeMapping(IStructuralFeature attribute) {
      // A nullable type is unwrapped first, so that int? and int resolve to the same mapper, and
      // an enum is stored through the int mapper. Without a tagged value, the lookup name is the
      // type's full name, such as "System.Int32".
      Type type = attribute.Type_.ObjectType;
      type = Nullable.GetUnderlyingType(type) ?? type;
      if (type.IsEnum)
        type = typeof(int);
      string name = attribute.TaggedValues.ValueForTag("Eco.PMapper", "");
      if (name.Length == 0)
        name = type.FullName;
      ISingleColumnAttributemapping mapping = SqlDatabaseConfig.GetPMapper(name);
      if (mapping == null)
        throw new InvalidOperationException(string.Format("No column mapper for {0}.{1} ({2})", attribute.Owner.Name, attribute.Name, name));
      return mapping;
    }

    /// <summary>
    /// A missing Eco.Length tag and one that does not parse both give 255. The column mapper then
    /// chooses how to use the length; StringAsVarChar, for example, falls back to its own default
    /// when the length is zero or less.
    /// </summary>
    private static int AttributeLength(IStructuralFeature attribute) {
      int length;
      if (int.TryParse(attribute.TaggedValues.ValueForTag("Eco.Length", "255"), out length))
        return length;
      return 255;
    }

    /// <summary>The tables of the class and of its persistent superclasses, the topmost first.</summary>
    private List<TableMapping> Chain(IClass c) {
      List<TableMapping> result = new List<TableMapping>();
      // Walks from the class up through its superclasses and inserts each persistent one at the
      // front, so the topmost table comes first. For a chain C : B : A where only A and C are
      // persistent, the result is [A, C]. Fetch and IsStoredAsExpected treat that first table as
      // the one that decides whether the object exists.
      for (IClass ancestor = c; ancestor != null; ancestor = ancestor.SuperClass) {
        TableMapping table;
        if (m_Tables.TryGetValue(ancestor, out table))
          result.Insert(0, table);
      }
      if (result.Count == 0)
        throw new InvalidOperationException(c.Name + " is not persistent");
      return result;
    }

    private IClass ClassById(int classId) {
      IClass result;
      if (!m_Classes.TryGetValue(classId, out result))
        throw new ArgumentException("Unknown class id " + classId, "classId");
      return result;
    }

    /// <summary>
    /// Table names are compared without regard to case, because databases may report them in a
    /// different case than the upper-cased identifiers.
    /// </summary>
    private void EnsureSchema() {
      HashSet<string> existing = new HashSet<string>(m_Database.AllTableNames(""), StringComparer.OrdinalIgnoreCase);
      // A new ECO_ID table must later get its single starting row; an existing one already holds
      // the last key given out.
      bool newIdTable = !existing.Contains(IdColumn);
      m_Database.StartTransaction();
      try {
        if (newIdTable)
          Execute("CREATE TABLE ECO_ID (NEXT_ID INTEGER NOT NULL)");
        if (!existing.Contains(TypeColumn))
          Execute("CREATE TABLE ECO_TYPE (TYPE_ID INTEGER NOT NULL PRIMARY KEY, CLASS_NAME VARCHAR(255) NOT NULL)");
        if (!existing.Contains("ECO_VERSION"))
          Execute("CREATE TABLE ECO_VERSION (VERSION INTEGER NOT NULL PRIMARY KEY, WRITTEN_AT TIMESTAMP NOT NULL)");
        // An existing table is left as it is; columns that the model added later are not added to
        // it.
        foreach (TableMapping table in m_Tables.Values) {
          if (existing.Contains(table.Name))
            continue;
          List<string> columns = new List<string>();
          columns.Add(IdColumn + " INTEGER NOT NULL PRIMARY KEY");
          columns.Add(TypeColumn + " INTEGER NOT NULL");
          columns.Add(TimestampColumn + " INTEGER NOT NULL");
          foreach (ColumnMapping column in table.Columns) {
            // A link column holds the integer key of the target object. An attribute column takes
            // its type from its mapper and the attribute's length.
            columns.Add(column.Name + " " + (column.Mapping == null ? "INTEGER" : column.Mapping.ColumnType(AttributeLength(column.Feature))));
            if (column.OrderName != null)
              columns.Add(column.OrderName + " INTEGER");
          }
          Execute("CREATE TABLE " + table.Name + " (" + string.Join(", ", columns.ToArray()) + ")");
        }
        m_Database.Commit();
        // A table's rows and indexes can only be added once the table is committed.
        m_Database.StartTransaction();
        if (newIdTable)
          Execute("INSERT INTO ECO_ID (NEXT_ID) VALUES (0)");
        // Each class keeps the number it was given in earlier runs, looked up by class name. A new
        // class gets the first free number at or above the count of known names: with {A: 0, B:
        // 2}, a new class C starts at 2, finds it taken, and gets 3.
        Dictionary<string, int> codes = new Dictionary<string, int>();
        foreach (DataRow row in Query("SELECT TYPE_ID, CLASS_NAME FROM ECO_TYPE").Rows)
          codes[row[1].ToString()] = Convert.ToInt32(row[0]);
        m_TypeCodes = new Dictionary<int, int>();
        m_ClassIdsByCode = new Dictionary<int, int>();
        foreach (TableMapping table in m_Tables.Values) {
          int code;
          if (!codes.TryGetValue(table.Class.Name, out code)) {
            code = codes.Count;
            while (codes.ContainsValue(code))
              code++;
            codes[table.Class.Name] = code;
            Execute("INSERT INTO ECO_TYPE (TYPE_ID, CLASS_NAME) VALUES (@p0, @p1)", code, table.Class.Name);
          }
          // Both directions are kept: WriteRow writes the code of an object's class, and IdOf
          // turns a stored code back into a class id.
          m_TypeCodes[table.Class.InternalIndex] = code;
          m_ClassIdsByCode[code] = table.Class.InternalIndex;
        }
        // Only link columns (those with no attribute mapper) are indexed, because Fetch and
        // ResolveLinks look rows up by those keys. A column that already shows up in the table's
        // index definitions is skipped, so a restart makes no duplicate index.
        foreach (TableMapping table in m_Tables.Values) {
          HashSet<string> indexed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
          foreach (DataRow row in m_Database.GetIndexDefsForTable(table.Name).Rows)
            indexed.Add(row["ColumnName"].ToString().Trim());
          foreach (ColumnMapping column in table.Columns)
            if (column.Mapping == null && !indexed.Contains(column.Name))
              Execute("CREATE INDEX " + Identifier("IX_" + table.Name + "_" + column.Name, SqlDatabaseConfig.MaxIndexNameLength) +
                " ON " + table.Name + " (" + column.Name + ")");
        }
        m_Database.Commit();
      } catch {
        // The rollback undoes only the work of the open transaction; tables committed by the first
        // transaction remain.
        m_Database.RollBack();
        throw;
      }
    }

    #endregion

    #region Commands

    private IDbCommand Command(string sql, params object[] values) {
      IDbCommand command = m_Database.CreateCommand(sql);
      for (int i = 0; i < values.Length; i++)
        AddParameter(command, "@p" + i, values[i], null);
      return command;
    }

    /// <summary>Adds a parameter; a value with no column mapper is set as it is.</summary>
    private static void AddParameter(IDbCommand command, string name, object value, ISingleColumnAttributemapping mapping) {
      IDbDataParameter parameter = command.CreateParameter();
      parameter.ParameterName = name;
      // An enum is passed to the mapper as its int value, to match AttributeMapping, which chose
      // the int mapper for it.
      if (mapping != null)
        mapping.ValueToParameter(value is Enum ? Convert.ToInt32(value) : value, parameter);
      else
        parameter.Value = value ?? DBNull.Value;
      command.Parameters.Add(parameter);
    }

    private int Execute(string sql, params object[] values) {
      return m_Database.ExecuteNonQuery(Command(sql, values));
    }

    private DataTable Query(string sql, params object[] values) {
      return m_Database.ExecuteQuery(Command(sql, values));
    }

    /// <summary>Runs the select once for each slice of the keys, which fill its IN (...).</summary>
    private List<DataRow> QueryForKeys(string sqlBeforeIn, ICollection<object> keys) {
      List<DataRow> result = new List<DataRow>();
      List<object> all = new List<object>(keys);
      for (int start = 0; start < all.Count; start += MaxIdsInCommand) {
        List<object> slice = all.GetRange(start, Math.Min(MaxIdsInCommand, all.Count - start));
        string[] names = new string[slice.Count];
        for (int i = 0; i < names.Length; i++)
          names[i] = "@p" + i;
        foreach (DataRow row in Query(sqlBeforeIn + " IN (" + string.Join(", ", names) + ")", slice.ToArray()).Rows)
          result.Add(row);
      }
      return result;
    }

    /// <summary>
    /// The mapper gives back the stored number for an enum attribute, so the number is turned back
    /// into a value of the attribute's enum type. NULL stays null.
    /// </summary>
    private object ReadAttribute(ColumnMapping column, object columnValue) {
      object value = column.Mapping.ColumnToValue(columnValue);
      Type type = column.Feature.Type_.ObjectType;
      type = Nullable.GetUnderlyingType(type) ?? type;
      if (value != null && type.IsEnum)
        return Enum.ToObject(type, value);
      return value;
    }

    #endregion

    #region IPersistenceMapper Members

    /// <summary>
    /// Ids that are not storable are skipped. The others are grouped by their exact class, so that
    /// each class's chain of tables is read with one keyed select per table.
    /// </summary>
    public void Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy) {
      datablock = new Datablock();
      // The links read, by the class the end points at, to be given their exact class.
      Dictionary<IClass, List<LinkRead>> links = new Dictionary<IClass, List<LinkRead>>();
      Dictionary<IClass, List<ObjectId>> byClass = new Dictionary<IClass, List<ObjectId>>();
      foreach (ObjectId id in idList) {
        if (!id.IsStorable)
          continue;
        IClass c = ClassById(id.ClassId);
        if (!byClass.ContainsKey(c))
          byClass[c] = new List<ObjectId>();
        byClass[c].Add(id);
      }
      foreach (KeyValuePair<IClass, List<ObjectId>> group in byClass) {
        Dictionary<object, ObjectContents> contents = new Dictionary<object, ObjectContents>();
        foreach (ObjectId id in group.Value) {
          ObjectContents oc = datablock.GetEnsuredObjectContents(id);
          // Every object starts as Deleted and becomes Existing only when the topmost table of its
          // chain returns a row for its key. An id with no row therefore comes back as deleted.
          oc.ExistenceState = ExistenceState.Deleted;
          contents[id.Key] = oc;
        }
        bool first = true;
        foreach (TableMapping table in Chain(group.Key)) {
          List<ColumnMapping> columns = new List<ColumnMapping>();
          List<string> names = new List<string>();
          names.Add(IdColumn);
          names.Add(TimestampColumn);
          foreach (ColumnMapping column in table.Columns) {
            if (!IsFetched(column.Feature, memberIdList))
              continue;
            columns.Add(column);
            names.Add(column.Name);
            if (column.OrderName != null)
              names.Add(column.OrderName);
          }
          // The topmost table is always read, even with no member asked for, because it sets the
          // existence state and the timestamp. A lower table with nothing to read is skipped.
          if (!first && columns.Count == 0)
            continue;
          // Row layout: 0 is ECO_ID, 1 is ECO_TIMESTAMP, and then one cell per column in the order
          // of the columns list, with an end's order column right after its key column. Rows are
          // matched back to their object through the key converted to int.
          foreach (DataRow row in QueryForKeys("SELECT " + string.Join(", ", names.ToArray()) + " FROM " + table.Name + " WHERE " + IdColumn, contents.Keys)) {
            ObjectContents oc = contents[Convert.ToInt32(row[0])];
            if (first) {
              oc.ExistenceState = ExistenceState.Existing;
              oc.Timestamp = Convert.ToInt32(row[1]);
            }
            int index = 2;
            foreach (ColumnMapping column in columns) {
              int member = column.Feature.IndexInAllStructuralFeatures;
              if (column.Mapping != null)
                oc.SetMember(member, ReadAttribute(column, row[index++]));
              else {
                object key = row[index++];
                // The order value is read before the key's NULL check, so that index moves past
                // the order column in both cases and the cells that follow stay aligned.
                int orderNo = column.OrderName == null || row[index] == DBNull.Value ? -1 : Convert.ToInt32(row[index]);
                if (column.OrderName != null)
                  index++;
                if (key == DBNull.Value) {
                  oc.SetMember(member, new SingleAssociationEnd(null, -1));
                  continue;
                }
                // Only the key is known here; the target's exact class may be a subclass of the
                // end's type, so the link is held back for ResolveLinks.
                IClass target = (IClass)column.Feature.Type_;
                if (!links.ContainsKey(target))
                  links[target] = new List<LinkRead>();
                links[target].Add(new LinkRead { Contents = oc, Member = member, Key = Convert.ToInt32(key), OrderNo = orderNo });
              }
            }
          }
          first = false;
        }
        // With no member list, only the stored columns are read; ends that are not stored in the
        // object are read only when asked for by number.
        if (memberIdList == null || memberIdList.Length == 0)
          continue;
        // Ends that are not stored in the object are read from the column of their opposite end.
        foreach (int member in memberIdList) {
          IAssociationEnd end = group.Key.AllStructuralFeatures[member] as IAssociationEnd;
          ColumnMapping opposite;
          if (end == null || end.IsStoredInObject || end.OppositeEnd == null || !m_Columns.TryGetValue(end.OppositeEnd, out opposite))
            continue;
          // Linked objects come back in the order of the opposite end's order column when it has
          // one, and otherwise in key order.
          string order = opposite.OrderName ?? IdColumn;
          foreach (ObjectContents oc in contents.Values) {
            // One query runs per object found, so objects that have no row are not queried.
            if (oc.ExistenceState == ExistenceState.Deleted)
              continue;
            ObjectIdList list = new ObjectIdList();
            foreach (DataRow row in Query("SELECT " + IdColumn + ", " + TypeColumn + " FROM " + m_Tables[(IClass)end.OppositeEnd.Owner].Name +
              " WHERE " + opposite.Name + " = @p0 ORDER BY " + order, oc.ObjectId.Key).Rows)
              list.Add(IdOf(row));
            if (end.Multiplicity.IsSingle)
              oc.SetMember(member, new SingleAssociationEnd(list.Count == 0 ? null : list[0], -1));
            else {
              MultiAssociationEnd multi = new MultiAssociationEnd();
              foreach (ObjectId id in list)
                multi.List.Add(id);
              oc.SetMember(member, multi);
            }
          }
        }
      }
      ResolveLinks(links);
    }

    /// <summary>The id of a row read as ECO_ID and ECO_TYPE.</summary>
    private ObjectId IdOf(DataRow row) {
      // ECO_TYPE codes map back through m_ClassIdsByCode; a code that is not in that map makes the
      // dictionary indexer throw.
      return new DefaultId(Convert.ToInt32(row[0]), m_ClassIdsByCode[Convert.ToInt32(row[1])]);
    }

    /// <summary>With no members asked for, the stored members that are not fetched on demand.</summary>
    private static bool IsFetched(IStructuralFeature feature, int[] memberIdList) {
      // An empty or null list means the default fetch: every stored member except those marked for
      // delayed fetch. Otherwise only the listed members are read.
      if (memberIdList == null || memberIdList.Length == 0)
        return !feature.IsDelayedFetch;
      return Array.IndexOf(memberIdList, feature.IndexInAllStructuralFeatures) >= 0;
    }

    /// <summary>
    /// Gives each link read the exact class of the object it points at; a key that no object has
    /// any more gives an empty link.
    /// </summary>
    private void ResolveLinks(Dictionary<IClass, List<LinkRead>> links) {
      foreach (KeyValuePair<IClass, List<LinkRead>> target in links) {
        // Each distinct key starts mapped to null, so a key with no row keeps null and gives a
        // link to no object. Duplicate keys are queried only once.
        Dictionary<object, ObjectId> ids = new Dictionary<object, ObjectId>();
        foreach (LinkRead link in target.Value)
          ids[link.Key] = null;
        string sql = "SELECT " + IdColumn + ", " + TypeColumn + " FROM " + m_Tables[target.Key].Name + " WHERE " + IdColumn;
        foreach (DataRow row in QueryForKeys(sql, ids.Keys))
          ids[Convert.ToInt32(row[0])] = IdOf(row);
        foreach (LinkRead link in target.Value)
          link.Contents.SetMember(link.Member, new SingleAssociationEnd(ids[link.Key], link.OrderNo));
      }
    }

    public void FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset) {
      AllInstancesCondition allInstances = condition as AllInstancesCondition;
      if (allInstances == null)
        throw new NotSupportedException(GetType().Name + " does not take a " + condition.GetType().Name);
      // The limit is the smaller of MaxAnswers and a non-negative maxResults. TOP must also cover
      // the rows that the offset skips: with a limit of 10 and an offset of 20 it selects TOP 30
      // and returns rows 20 to 29. A negative offset counts as zero, and a limit of int.MaxValue
      // adds no TOP.
      int limit = allInstances.MaxAnswers;
      if (maxResults >= 0 && maxResults < limit)
        limit = maxResults;
      string top = limit == int.MaxValue ? "" : SqlDatabaseConfig.SqlTopKeyword + " " + (limit + Math.Max(offset, 0)) + " ";
      result = new ObjectIdList();
      DataTable rows = Query("SELECT " + top + IdColumn + ", " + TypeColumn + " FROM " + m_Tables[ClassById(allInstances.ClassId)].Name + " ORDER BY " + IdColumn);
      for (int i = Math.Max(offset, 0); i < rows.Rows.Count; i++)
        result.Add(IdOf(rows.Rows[i]));
    }

    public void FetchDatablockWithCondition(AbstractCondition condition, out Datablock result, int maxResults, int offset) {
      ObjectIdList ids;
      FetchIDListWithCondition(condition, out ids, maxResults, offset);
      // An empty member list fetches each object's default, non-delayed members.
      Fetch(ids, out result, new int[0], FetchStrategy.Full);
    }

    /// <summary>
    /// Writes the block in one transaction under a new version: new objects get keys from ECO_ID
    /// and a row in each of their tables, changed ones have their assigned members written, and
    /// deleted ones lose their rows. With a precondition that the stored objects no longer meet,
    /// nothing is written and the result lists them.
    /// </summary>
    public void Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList,
      out int version, out SyncVersion syncVersion, out UpdateResult result) {
      translationList = new IdTranslationList();
      syncVersion = SyncVersion.None;
      m_Database.StartTransaction();
      try {
        // A conflict is found before any version or key is taken, so a rejected update leaves
        // ECO_VERSION and ECO_ID unchanged.
        OptimisticLockingResult conflicts = CheckPrecondition(precondition as OptimisticLockingPrecondition);
        if (conflicts != null) {
          m_Database.RollBack();
          version = -1;
          result = conflicts;
          return;
        }
        object maxVersion = Query("SELECT MAX(VERSION) FROM ECO_VERSION").Rows[0][0];
        // An empty ECO_VERSION table makes the first version 1.
        version = maxVersion == DBNull.Value ? 1 : Convert.ToInt32(maxVersion) + 1;
        Execute("INSERT INTO ECO_VERSION (VERSION, WRITTEN_AT) VALUES (@p0, @p1)", version, DateTime.Now);

        int newCount = 0;
        foreach (ObjectContents oc in datablock)
          if (oc.ExistenceState == ExistenceState.Extended)
            newCount++;
        if (newCount > 0) {
          // The counter is raised by the number of new objects in one statement, and the keys are
          // then counted back from its new value. With NEXT_ID at 10 and three new objects,
          // NEXT_ID becomes 13, key starts at 10, and ++key gives out 11, 12 and 13.
          Execute("UPDATE ECO_ID SET NEXT_ID = NEXT_ID + @p0", newCount);
          int key = Convert.ToInt32(Query("SELECT NEXT_ID FROM ECO_ID").Rows[0][0]) - newCount;
          foreach (ObjectContents oc in datablock)
            if (oc.ExistenceState == ExistenceState.Extended)
              translationList.AddTranslation(oc.ObjectId, new DefaultId(++key, oc.ObjectId.ClassId));
        }

        foreach (ObjectContents oc in datablock) {
          // Temporary ids are first translated to the keys just given out. An object whose id is
          // still not storable gets no row and is skipped.
          object key = KeyOf(oc.ObjectId, translationList);
          if (key == null)
            continue;
          List<TableMapping> chain = Chain(ClassById(oc.ObjectId.ClassId));
          if (oc.ExistenceState == ExistenceState.Deleted) {
            // A deleted object loses its row in every table of its chain, keyed by its id.
            foreach (TableMapping table in chain)
              Execute("DELETE FROM " + table.Name + " WHERE " + IdColumn + " = @p0", key);
            continue;
          }
          // Each written object's new timestamp is the version of this update, reported through
          // the translation list.
          translationList.AddTimestampTranslation(oc.ObjectId, version);
          foreach (TableMapping table in chain)
            WriteRow(table, oc, key, version, oc.ExistenceState == ExistenceState.Extended, translationList);
        }
        m_Database.Commit();
        result = new UpdateResult(false);
      } catch {
        m_Database.RollBack();
        throw;
      }
    }

    /// <summary>The stored key of the id, or null for an object that is not stored.</summary>
    private static object KeyOf(ObjectId id, IdTranslationList translationList) {
      if (id == null)
        return null;
      id = translationList.TranslateToNewId(id);
      return id.IsStorable ? id.Key : null;
    }

    /// <summary>
    /// Builds one INSERT or UPDATE for the object's row in this table. Parameters are named "@"
    /// plus the column name, so the SQL text can be built from the list of names.
    /// </summary>
    private void WriteRow(TableMapping table, ObjectContents oc, object key, int version, bool insert, IdTranslationList translationList) {
      IDbCommand command = m_Database.CreateCommand("");
      List<string> names = new List<string>();
      // ECO_TIMESTAMP is always written, so every table in the chain records the version that last
      // touched the object.
      AddParameter(command, "@" + TimestampColumn, version, null);
      names.Add(TimestampColumn);
      foreach (ColumnMapping column in table.Columns) {
        int member = column.Feature.IndexInAllStructuralFeatures;
        // Members that are not assigned are left out, so an UPDATE keeps their stored values and
        // an INSERT leaves their columns at the database default.
        if (!oc.IsMemberAssigned(member))
          continue;
        object value = oc.GetMember(member);
        names.Add(column.Name);
        if (column.Mapping != null) {
          AddParameter(command, "@" + column.Name, value, column.Mapping);
          continue;
        }
        SingleAssociationEnd link = value as SingleAssociationEnd;
        // The link target's id goes through the same translation, so a link to an object created
        // in this update stores its new key. A link with no object stores NULL.
        AddParameter(command, "@" + column.Name, link == null ? null : KeyOf(link.Id, translationList), null);
        if (column.OrderName != null) {
          names.Add(column.OrderName);
          AddParameter(command, "@" + column.OrderName, link == null || link.OrderNo == -1 ? null : (object)link.OrderNo, null);
        }
      }
      AddParameter(command, "@" + IdColumn, key, null);
      if (insert) {
        // Each table of the chain stores the code of the object's own class, not the code of the
        // table's class, so any table's row tells the exact class.
        AddParameter(command, "@" + TypeColumn, m_TypeCodes[oc.ObjectId.ClassId], null);
        names.Add(IdColumn);
        names.Add(TypeColumn);
        command.CommandText = "INSERT INTO " + table.Name + " (" + string.Join(", ", names.ToArray()) + ") VALUES (@" + string.Join(", @", names.ToArray()) + ")";
      } else {
        // On update, ECO_ID is not in the list of names; it is used only in the WHERE clause.
        for (int i = 0; i < names.Count; i++)
          names[i] = names[i] + " = @" + names[i];
        command.CommandText = "UPDATE " + table.Name + " SET " + string.Join(", ", names.ToArray()) + " WHERE " + IdColumn + " = @" + IdColumn;
      }
      m_Database.ExecuteNonQuery(command);
    }

    /// <summary>
    /// The objects of the precondition that are gone from the database, that a later version
    /// wrote, or whose stored members no longer hold the values they were fetched with; null when
    /// there are none.
    /// </summary>
    private OptimisticLockingResult CheckPrecondition(OptimisticLockingPrecondition precondition) {
      if (precondition == null)
        return null;
      OptimisticLockingResult result = new OptimisticLockingResult();
      foreach (ObjectContents expected in precondition.Datablock) {
        // true means the object matches, false means it was changed, and null means its rows are
        // gone; the gone case is reported as a Deleted conflict.
        bool? stored = IsStoredAsExpected(expected);
        if (stored == true)
          continue;
        ObjectContents conflict = new ObjectContents(expected.ObjectId);
        if (stored == null)
          conflict.ExistenceState = ExistenceState.Deleted;
        result.Conflicts.Add(conflict);
      }
      return result.Conflicts.Count == 0 ? null : result;
    }

    /// <summary>
    /// Whether the object's rows hold the expected timestamp and members, each compared by its
    /// column mapper and a link by its key; null when the object has no rows any more.
    /// </summary>
    private bool? IsStoredAsExpected(ObjectContents expected) {
      bool first = true;
      foreach (TableMapping table in Chain(ClassById(expected.ObjectId.ClassId))) {
        // Only the members the precondition assigned are compared. The topmost table is still read
        // when it has none of them, for the row check and the timestamp.
        List<ColumnMapping> columns = table.Columns.FindAll(c => expected.IsMemberAssigned(c.Feature.IndexInAllStructuralFeatures));
        if (!first && columns.Count == 0)
          continue;
        List<string> names = columns.ConvertAll(c => c.Name);
        names.Insert(0, TimestampColumn);
        DataTable rows = Query("SELECT " + string.Join(", ", names.ToArray()) + " FROM " + table.Name + " WHERE " + IdColumn + " = @p0", expected.ObjectId.Key);
        // A missing row in any table of the chain is reported as a deleted object.
        if (rows.Rows.Count == 0)
          return null;
        DataRow row = rows.Rows[0];
        // A timestamp of -1 in the expected contents skips the version check, so only the members
        // are compared.
        if (first && expected.Timestamp != -1 && expected.Timestamp != Convert.ToInt32(row[0]))
          return false;
        for (int i = 0; i < columns.Count; i++) {
          object value = expected.GetMember(columns[i].Feature.IndexInAllStructuralFeatures);
          if (columns[i].Mapping != null) {
            // The mapper decides equality, so for example TimeSpanAsDateTime compares with the
            // precision its column keeps. Enums are compared as their int values, as they are
            // stored.
            if (!columns[i].Mapping.IsEqual(value is Enum ? Convert.ToInt32(value) : value, row[i + 1]))
              return false;
          } else {
            SingleAssociationEnd link = value as SingleAssociationEnd;
            object key = link == null || link.Id == null ? null : link.Id.Key;
            // A link is compared by key alone; its class and order value are not compared.
            if (!object.Equals(key, row[i + 1] == DBNull.Value ? null : (object)Convert.ToInt32(row[i + 1])))
              return false;
          }
        }
        first = false;
      }
      return true;
    }

    /// <summary>This mapper records no changes for other clients.</summary>
    public bool SupportsSync {
      get { return false; }
    }

    public SyncVersion CurrentSyncVersion {
      get { return SyncVersion.None; }
    }

    public void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion) {
      throw new NotSupportedException(GetType().Name + " records no changes for other clients");
    }

    public void TimeForVersion(int version, out DateTime clockTime) {
      // Each version has its own row, written by Update with the local time of that write.
      DataTable rows = Query("SELECT WRITTEN_AT FROM ECO_VERSION WHERE VERSION = @p0", version);
      if (rows.Rows.Count == 0)
        throw new ArgumentException("No version " + version, "version");
      clockTime = Convert.ToDateTime(rows.Rows[0][0]);
    }

    public void VersionForTime(DateTime clockTime, out int version) {
      // Takes the newest version written at or before the given time; when none was written yet,
      // the version is 0.
      object value = Query("SELECT MAX(VERSION) FROM ECO_VERSION WHERE WRITTEN_AT <= @p0", clockTime).Rows[0][0];
      version = value == DBNull.Value ? 0 : Convert.ToInt32(value);
    }

    #endregion
  }
}
