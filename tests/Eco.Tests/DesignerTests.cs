using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using Eco.Handles.Design;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Eco.Persistence.Design;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// The Firebird mapper's designer (014), hosted the way a visual designer hosts it: the mapper
  /// component is sited, and the designer is made for it and initialized.
  /// </summary>
  public class DesignerTests
  {
    [Fact]
    public void NewMapperIsConfiguredForFirebirdAndTheValidatorHintsAtAnEmptyConnection()
    {
      // Mono's design surface throws NotImplementedException from its root designer, so the mapper is sited in a plain container.
      using (Container container = new Container())
      {
        PersistenceMapperFirebird mapper = new PersistenceMapperFirebird();
        container.Add(mapper, "mapper");
        FirebirdPersistenceMapperDesigner designer = new FirebirdPersistenceMapperDesigner();
        designer.Initialize(mapper);
        Assert.Equal("TOP", mapper.SqlDatabaseConfig.SqlTopKeyword);
        designer.InitializeNewComponent(null);
        Assert.Equal("FIRST", mapper.SqlDatabaseConfig.SqlTopKeyword);
        Assert.Equal(31, mapper.SqlDatabaseConfig.MaxDbIdentifierLength);
        Assert.Equal(new[] { PersistenceStringRes.sFirebirdSetup }, designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text).ToArray());
      }
      Assert.Equal(new[] { "StringAsText", "System.Byte[]", "System.Decimal", "System.Int64" },
        DatabaseEngineInitializer.AttributeMapperList.Where(d => d.Engine == DataBaseEngine.Firebird).Select(d => d.Name).ToArray());

      FbConnection empty = new FbConnection(), set = new FbConnection("DataSource=localhost;Database=x.fdb");
      FormValidatorReport report = FormValidator.Validate(new object[] { empty, set, new Component() });
      Assert.Equal(empty, report.Hints.Single().Key);
      Assert.Equal(PersistenceStringRes.ConnectionStringNotSet, report.Hints.Single().Value);
    }
  }
}
