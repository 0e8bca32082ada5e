using System;
using System.Data.Common;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using Eco.Globalization;
using FirebirdSql.Data.FirebirdClient;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.Default;
using Eco.Services;
using Eco.Persistence.Firebird;

namespace Eco.Persistence {
	/// <summary>
  /// Database persistence implementation for FirebirdSql relational databases. 
  /// </summary>
	[Designer("Eco.Persistence.Design.FirebirdPersistenceMapperDesigner, Eco.Persistence.Firebird.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(IDesigner))]
  [ToolboxItem(true),
  ToolboxBitmap(typeof(PersistenceMapperFirebird), "Eco.Persistence.PersistenceMapperFirebird.bmp")]
  public sealed class PersistenceMapperFirebird: PersistenceMapperAdo2, IAutoHookable {
    /// <inheritdoc />
    protected override Type ConnectionType() {
      return typeof(FbConnection);
    }

    /// <inheritdoc />
    public void InitializeSqlDatabaseConfig() {
      // Applies the Firebird settings to this mapper's own configuration.
      InitializeSqlDatabaseConfig(this.SqlDatabaseConfig);
    }

    /// <inheritdoc />
    public static void InitializeSqlDatabaseConfig(SqlDatabaseConfig config) {
      // Generic engine defaults are set first so the Firebird values below override them.
      DatabaseEngineInitializer.
        InitializeDbEngineSettings(DataBaseEngine.Firebird, config);
      config.AddKeywordsFromResource(typeof(PersistenceMapperFirebird).Assembly, "Sql_Firebird.txt");
      // Identifiers and index names are kept to 31 characters, the Firebird limit; longer names
      // are shortened by the configuration.
      config.MaxDbIdentifierLength = 31;
      config.MaxIndexNameLength = 31;
      // Firebird limits rows with FIRST instead of TOP.
      config.SqlTopKeyword = "FIRST";
      // Dates are written as quoted literals, for example '2001-02-03', with no time part.
      config.DateTimeFormat = "\"'\"yyyy-MM-dd\"'\"";

      // Later calls replace the default mappers registered above for the same type names.
      config.SetPMapper(typeof(byte[]).FullName, typeof(ByteArrayAsBlob));
      // Memo and StringAsText both go to text blobs, so long strings have no length limit.
      config.SetPMapper("Memo", typeof(StringAsBlob));
      config.SetPMapper("System.Decimal", typeof(DecimalAsDecimal));
      config.SetPMapper("StringAsText", typeof(StringAsBlob));
      config.SetPMapper("System.TimeSpan", typeof(TimeSpanAsDateTime));
      config.SetPMapper("System.DateTime", typeof(DateTimeAsTimeStamp));
      config.SetPMapper("System.Int64", typeof(Int64AsBigInt));
    }

    /// <summary>
    /// Initializes an instance of the PersistenceMapperFirebird class.
    /// </summary>
    public PersistenceMapperFirebird(): base() {
    }

    /// <summary>
    /// Database connection. The connection needs to point to a valid Firebird database. You can
    /// use this property to set or retrieve the database connection.
    /// </summary>
    /// <remarks>A Firebird connection string looks like:<br></br>
    /// DataSource=localhost;Database=D:\Projects\Eco\Demo.fdb; User ID=SYSDBA; Password=masterkey;Charset=NONE<br></br>
    /// or <br></br>
    /// Database=Demo; User=SYSDBA; Password=masterkey;DataSource=localhost;Port=3050;Dialect=3;Charset=NONE;Role=;Connection lifetime=15;Pooling=true; MinPoolSize=10; MaxPoolSize=100; Packet Size=8192;ServerType=0</remarks>
    [DefaultValue(null),
    LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
    LocalizableDescription(typeof(PersistenceStringRes), "sPropertyConnection")]
    public FbConnection Connection {
      // Gives null when the base connection is not an FbConnection.
      get { return DbConnection as FbConnection; }
      set { DbConnection = value; }
    }

    /// <inheritdoc />
    protected override IDatabase InternalCreateIDatabase(DbConnection connection, 
      SqlDatabaseConfig config) {
      // Every database object this mapper creates uses the Firebird schema reading and parameter
      // handling.
      return new FirebirdIDatabaseImpl(connection, config);
    }
	}
}
