using System;
using System.Collections.Generic;
using Eco.Persistence.Default;

namespace Eco.Persistence.Configuration {
  /// <summary>
  /// The column mappers of each database engine, set into a configuration: the Generic ones
  /// first, then the engine's own, which replace them for the same name.
  /// </summary>
  public static class DatabaseEngineInitializer {
    private static readonly List<MapperDefinition> m_AttributeMapperList = new List<MapperDefinition> {
      new MapperDefinition(DataBaseEngine.Generic, "System.String", typeof(StringAsVarChar)),
      new MapperDefinition(DataBaseEngine.Generic, "System.Int32", typeof(Int32AsInteger)),
      new MapperDefinition(DataBaseEngine.Generic, "System.Boolean", typeof(BooleanAsSmallint)),
      new MapperDefinition(DataBaseEngine.Generic, "System.Double", typeof(DoubleAsDouble)),
      new MapperDefinition(DataBaseEngine.Generic, "System.DateTime", typeof(DateTimeAsTimeStamp)),
      new MapperDefinition(DataBaseEngine.Generic, "System.TimeSpan", typeof(TimeSpanAsDateTime))
    };

    /// <summary>The definitions of every engine; a designer may add to them.</summary>
    public static List<MapperDefinition> AttributeMapperList {
      get { return m_AttributeMapperList; }
    }

    /// <summary>
    /// Sets the mapper of every Generic definition into the configuration, then those of the
    /// engine, in the order of the list.
    /// </summary>
    public static void InitializeDbEngineSettings(DataBaseEngine engine, SqlDatabaseConfig config) {
      if (config == null)
        throw new ArgumentNullException("config");
      foreach (MapperDefinition definition in m_AttributeMapperList)
        if (definition.Engine == DataBaseEngine.Generic)
          config.SetPMapper(definition.Name, definition.MapperType);
      if (engine == DataBaseEngine.Generic)
        return;
      foreach (MapperDefinition definition in m_AttributeMapperList)
        if (definition.Engine == engine)
          config.SetPMapper(definition.Name, definition.MapperType);
    }
  }
}
