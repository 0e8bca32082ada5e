using System;

namespace Eco.Persistence.Configuration {
  /// <summary>
  /// The column mapper that an engine uses for an attribute type's full name or a modeled mapper
  /// name.
  /// </summary>
  public sealed class MapperDefinition {
    private readonly DataBaseEngine m_Engine;
    private readonly string m_Name;
    private readonly Type m_MapperType;

    public MapperDefinition(DataBaseEngine engine, string name, Type mapperType) {
      if (name == null)
        throw new ArgumentNullException("name");
      if (mapperType == null)
        throw new ArgumentNullException("mapperType");
      m_Engine = engine;
      m_Name = name;
      m_MapperType = mapperType;
    }

    public DataBaseEngine Engine {
      get { return m_Engine; }
    }

    public string Name {
      get { return m_Name; }
    }

    public Type MapperType {
      get { return m_MapperType; }
    }
  }
}
