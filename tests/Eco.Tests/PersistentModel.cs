/*
 * Declares the model parts and the EcoSpace used by the persistence tests. AppSettings is a
 * hand-written model class that keeps its state in an IContent obtained through the loop-back
 * interfaces, so it does not derive from a model base class. PersistentEcoSpace combines the
 * demo's Package1 with the settings package and, in its constructor, points a Firebird mapper at
 * the connection string read from the environment. It throws before activation when the variable
 * is unset.
 */
using System;
using System.ComponentModel;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlCodeAttributes;
using FirebirdSql.Data.FirebirdClient;

namespace Eco.Tests
{
  /// <summary>
  /// A package with one class that the model marks as a singleton, for oclSingleton.
  /// </summary>
  [UmlMetaAttribute("ownedElement", typeof(AppSettings))]
  [UmlElement("Package", Id = "5f0c2a8e-1b7d-4c1e-9a57-3d2f6b8e4a11"), UmlTaggedValue("Eco.ModeledName", "SettingsPackage")]
  public abstract class SettingsPackage
  {
  }

  /// <summary>
  /// The Eco.IsSingleton tagged value is what allows AppSettings.oclSingleton, which is refused for
  /// Person.
  /// </summary>
  [UmlElement(Id = "0b6f9d3c-7e2a-4f85-b1c4-92e8a5d7f320"), UmlTaggedValue("Eco.IsSingleton", "true")]
  public class AppSettings : ILoopBack2
  {
    IContent m_Content;

    public AppSettings(IEcoServiceProvider serviceProvider)
    {
      // m_Content is set only through ILoopBack2.SetContent, so the factory has to call it back
      // before LoopbackValid is reached on the next line.
      serviceProvider.GetEcoService<IInternalObjectContentFactory>().CreateContent(this);
      m_Content.LoopbackValid();
    }

    /// <summary>
    /// Used when the framework already holds the content. It checks that no object is attached to
    /// that content yet.
    /// </summary>
    public AppSettings(IContent content)
    {
      m_Content = content;
      content.AssertLoopbackUnassigned();
    }

    [UmlElement(Id = "6a1e4b7d-2c9f-4e03-8d5a-b7f1c3e9a264", Index = 0)]
    public string Title
    {
      // Attribute index 0, the same as the Index in the attribute above; the value is stored in
      // the content, not in a field.
      get { return (string)m_Content.get_MemberByIndex(0); }
      set { m_Content.set_MemberByIndex(0, value); }
    }

    /// <summary>
    /// These throw for any index; Title reaches its value through m_Content instead.
    /// </summary>
    public object get_MemberByIndex(int index) { throw new IndexOutOfRangeException(); }
    public void set_MemberByIndex(int index, object value) { throw new IndexOutOfRangeException(); }
    void ILoopBack2.SetContent(IContent content) { m_Content = content; }
    public IObjectInstance AsIObject() { return m_Content.AsIObject(); }
    IObject IObjectProvider.AsIObject() { return m_Content.AsIObject(); }

    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      // Handlers are attached to the content, which raises the change events for this object.
      add { ((INotifyPropertyChanged)m_Content).PropertyChanged += value; }
      remove { ((INotifyPropertyChanged)m_Content).PropertyChanged -= value; }
    }
  }

  /// <summary>
  /// The demo's model and the settings package in a space that stores its objects through the
  /// Firebird mapper, on the database that ECO_FIREBIRD_CONNECTION names (.ci/firebird sets it).
  /// </summary>
  [EcoSpace]
  public class PersistentEcoSpace : DefaultEcoSpace
  {
    static ITypeSystemService c_TypeSystemProvider;

    protected global::Package1.Package1Package IncludeEcoPackage_Package1_Package1Package;
    protected SettingsPackage IncludeEcoPackage_SettingsPackage;

    public PersistentEcoSpace()
    {
      string connection = Environment.GetEnvironmentVariable("ECO_FIREBIRD_CONNECTION");
      // Without the variable every test that makes this space fails here, before any database work
      // is attempted.
      if (string.IsNullOrEmpty(connection))
        throw new InvalidOperationException("ECO_FIREBIRD_CONNECTION is not set: run `source .ci/firebird` first");
      PersistenceMapperFirebird mapper = new PersistenceMapperFirebird();
      // Sets up the SQL configuration before the connection is assigned and the mapper is given to
      // the space.
      mapper.InitializeSqlDatabaseConfig();
      mapper.Connection = new FbConnection(connection);
      PersistenceMapper = mapper;
    }

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      lock (typeof(PersistentEcoSpace))
      {
        // Built once per process and shared by all instances.
        if (c_TypeSystemProvider == null)
          c_TypeSystemProvider = MakeTypeService(typeof(PersistentEcoSpace));
      }
      return c_TypeSystemProvider;
    }

    public void UpdateDatabase()
    {
      // Saves every object in the dirty list in one call. Objects created or changed in this space
      // reach the database only through this.
      Persistence.UpdateDatabaseWithList(DirtyList.AllDirtyObjects());
    }
  }
}
