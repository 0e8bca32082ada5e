using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Eco.Persistence.Default;

namespace Eco.Persistence.Configuration {
  /// <summary>
  /// What a database engine needs of the SQL that a persistence mapper writes: the length of its
  /// identifiers, its reserved words, its row-limit keyword, its date format, and the column
  /// mapper of each attribute type, by the type's full name or a modeled mapper name.
  /// </summary>
  public class SqlDatabaseConfig {
    private Dictionary<string, Type> m_PMappers = new Dictionary<string, Type>();
    private HashSet<string> m_Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    private int m_MaxDbIdentifierLength = 30;
    private int m_MaxIndexNameLength = 30;
    private string m_SqlTopKeyword = "TOP";
    private string m_DateTimeFormat = "\"'\"yyyy-MM-dd HH:mm:ss\"'\"";

    public int MaxDbIdentifierLength {
      get { return m_MaxDbIdentifierLength; }
      set { m_MaxDbIdentifierLength = value; }
    }

    public int MaxIndexNameLength {
      get { return m_MaxIndexNameLength; }
      set { m_MaxIndexNameLength = value; }
    }

    /// <summary>The keyword that limits the rows of a select, written after SELECT.</summary>
    public string SqlTopKeyword {
      get { return m_SqlTopKeyword; }
      set { m_SqlTopKeyword = value; }
    }

    /// <summary>The format of a date literal in SQL, for DateTime.ToString.</summary>
    public string DateTimeFormat {
      get { return m_DateTimeFormat; }
      set { m_DateTimeFormat = value; }
    }

    /// <summary>
    /// Reads the reserved words from an embedded text resource of the assembly, one word a line;
    /// the resource is found by the end of its name.
    /// </summary>
    public void AddKeywordsFromResource(Assembly assembly, string resourceName) {
      foreach (string name in assembly.GetManifestResourceNames()) {
        if (!name.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
          continue;
        using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(name))) {
          string line;
          while ((line = reader.ReadLine()) != null)
            if (line.Trim().Length > 0)
              m_Keywords.Add(line.Trim());
        }
        return;
      }
      throw new ArgumentException(string.Format("{0} holds no resource {1}", assembly.GetName().Name, resourceName), "resourceName");
    }

    public bool IsKeyword(string word) {
      return m_Keywords.Contains(word);
    }

    /// <summary>A later call for the same name replaces the mapper set before.</summary>
    public void SetPMapper(string name, Type mapperType) {
      m_PMappers[name] = mapperType;
    }

    /// <summary>A new instance of the column mapper set for the name, or null when none is.</summary>
    public ISingleColumnAttributemapping GetPMapper(string name) {
      Type mapperType;
      if (!m_PMappers.TryGetValue(name, out mapperType))
        return null;
      return (ISingleColumnAttributemapping)Activator.CreateInstance(mapperType);
    }
  }
}
