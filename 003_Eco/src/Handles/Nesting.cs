using System;
using System.Collections;
using System.ComponentModel;

namespace Eco.Handles
{
  /// <summary>
  /// How the items of the nested lists of a name are shown: their columns, whether the default
  /// properties and nestings of their type are added, and where a null row goes.
  /// </summary>
  public sealed class Nesting : INesting
  {
    private readonly ColumnCollection m_Columns = new ColumnCollection(null);
    private string m_Name = String.Empty;
    private bool m_AddDefaultProperties = true;
    private bool m_AddDefaultNestings;
    private NullRowMode m_NullRowMode = NullRowMode.None;
    private NestingCollection m_Owner;

    public Nesting()
    {
      m_Columns.OnChange += delegate { Changed(); };
    }

    internal NestingCollection Owner
    {
      get { return m_Owner; }
      set { m_Owner = value; }
    }

    private void Changed()
    {
      if (m_Owner != null)
        m_Owner.Changed();
    }

    /// <summary>
    /// The name that columns give as their NestingName.
    /// </summary>
    [DefaultValue("")]
    public string Name
    {
      get { return m_Name; }
      set
      {
        NameValidator.AssertNameIsValid(value);
        m_Name = value;
        Changed();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ColumnCollection Columns
    {
      get { return m_Columns; }
    }

    IEnumerable INesting.Columns
    {
      get { return m_Columns; }
    }

    [DefaultValue(true)]
    public bool AddDefaultProperties
    {
      get { return m_AddDefaultProperties; }
      set { m_AddDefaultProperties = value; Changed(); }
    }

    [DefaultValue(false)]
    public bool AddDefaultNestings
    {
      get { return m_AddDefaultNestings; }
      set { m_AddDefaultNestings = value; Changed(); }
    }

    [DefaultValue(NullRowMode.None)]
    public NullRowMode NullRowMode
    {
      get { return m_NullRowMode; }
      set { m_NullRowMode = value; Changed(); }
    }
  }
}
