#region Imports

using System;
using System.ComponentModel;

using Eco.Globalization;

#endregion

namespace Eco.Handles
{
  /// <summary>
  /// Base class for column definitions for <see cref="ColumnCollection"/> for an implementation of <see cref="AbstractCollectionHandle"/>.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Columns used by subclasses of <see cref="AbstractCollectionHandle"/> have properties
  /// that affect the inner working of the derivation algorithms. These structures contain 
  /// information about how properties / values of a nested object should be exposed to the internal logic.
  /// <list type="Bullet">
  /// <item>
  /// <description>Values are derived by either expressions or handles using the <see cref="IColumn.Expression"/>
  /// property.</description>
  /// </item>
  /// <item>
  /// <description>The ordering of the information is expressed using <see cref="IColumn.Name"/>.</description>
  /// </item>
  /// <item>
  /// <description><see cref="IColumn.Nested"/> and <see cref="IColumn.NestingName"/> are used internally to facilitate more intuitive
  /// use.</description>
  /// </item>
  /// </list>
  /// </para>
  /// </remarks>
  [Serializable]
  public abstract class AbstractColumn: IColumn
  {
    /// <summary>
    /// The collection that owns this column.
    /// </summary>
    internal ColumnCollection Owner
    {
      get {return m_Owner;}
      set
      {
        // A column can be attached to only one collection; reassigning it to the same owner or
        // attaching it for the first time is allowed.
        if ((m_Owner != null) && (m_Owner != value))
          throw new NotSupportedException();

        m_Owner = value;
      }
    }

    /// <summary>
    /// Notifies this columns of changes in one of the properties. The column notifies its owning collection. The collection
    /// will update its handle if connected to one.
    /// </summary>
    /// <remarks>
    /// If there is no owner, the function has no effect.
    /// </remarks>
    protected void Changed()
    {
      if (m_Owner != null)
        m_Owner.Changed();
    }
        
    /// <summary>
    /// Explicit implementation of 
    /// <see cref="IColumn.IsEventDerived"/>
    /// </summary>
    bool IColumn.IsEventDerived
    {
      get { return this.EventDerivedValue; }
    }

    private ColumnCollection m_Owner;             

    /// <summary>
    /// The name of the column's type. Always "n/a" in this implementation.
    /// </summary>
    [Browsable(false)]
    public virtual string TypeName
    {
      get { return "n/a"; }
      // Assignments are discarded, so TypeName always reads back "n/a".
      set { }
    }

    /// <summary>
    /// Explicit implementation of <see cref="IColumn.IsNested"/>:
    /// </summary>
    bool IColumn.IsNested
    {
      get { return this.Nested; }
    }
    
    /// <summary>
    /// <see cref="IHasEditableExpression.Expression"/>
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public abstract string Expression
    {
      get;
      set;
    }

    /// <summary>
    /// <see cref="IColumn.NullElementRepresentation"/>
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public abstract string NullElementRepresentation
    {
      get;
      set;
    }

    /// <summary>
    /// <see cref="IColumn.IsEventDerived"/>
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public abstract bool EventDerivedValue
    {
      get;
      set;
    }

    // Common persistent members
    private string m_Name = String.Empty;
    private bool m_Nested = false;
    private string m_NestingName = String.Empty;

    private bool m_IsReadOnly = false;
    private bool m_AsExternalId = false;
    #region Construction/destruction

    /// <summary>
    /// Default constructor.
    /// </summary>
    protected AbstractColumn()
    {
    }
    #endregion

    #region Public and protected properties
    private void CheckUniqueName(string name)
    {
      // A detached column skips the uniqueness check, so duplicate names are only caught when a
      // name is changed while the column is owned.
      if (this.Owner == null)
        return;
      
      if (!this.Owner.NameIsUnique(name))
        throw new InvalidOperationException(HandlesStringRes.sNameNotUnique(name));
    }
    
    /// <summary>
    /// The name of the column. The name must be unique and should be provided based on the column definition provided.
    /// Normally a string specifiying the Name used in the ORDef.
    /// </summary>
    [DefaultValue("")]
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyColumnName")]
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
    public string Name
    {
      get { return m_Name; }
      set
      {
        if (this.m_Name != value)
        {
          // Validation runs before the uniqueness check and before the assignment, so an invalid
          // name leaves the old name in place.
          NameValidator.AssertNameIsValid(value);
          this.CheckUniqueName(value);
          m_Name = value;
          // Every persistent property change is forwarded to the owner, letting a connected handle
          // refresh its view.
          this.Changed();
        }
      }
    }
    
    /// <summary>
    /// Defines if the specified column of an AbstractCollection handle should have readonly access.
    /// </summary>
    /// <remarks>
    /// The goal of this property is with Eco GUI applications for example will be in. Knowing that a value is readonly is an advantage when the right decision about classifying a column into a specific kind of tree hierarchy element for example. For preserving the pure read only nature of this property the implementation of any Handle is mandated not to use this information in internal derivation algorithm. Such an implementation does not require the information of this property.
    /// </remarks>
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyIsReadOnly")]
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
    [DefaultValue(false)]
    public bool IsReadOnly
    {
      get { return m_IsReadOnly; }
      set
      {
        if (this.IsReadOnly != value)
        {
          m_IsReadOnly = value;
          this.Changed();
        }
      }
    }

    /// <summary>
    /// Defines that the value of the specified column should be treated as an external or provider dependend ID. 
    /// </summary>
    /// <remarks>
    /// The goal of this property is with Eco GUI applications for example will be in. Knowing that a value is an external ID is an advantage when allowing to modify the value through a GUI. For preserving the pure nature of this property, ie that it has a meaning, the implementation of any Handle is mandated not to use this information in internal derivation algorithm. Such an implementation does not require the information of this property.
    /// </remarks>
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
    [DefaultValue(false)]
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyAsExternalId")]
    public bool AsExternalId
    {
      get {return m_AsExternalId;}
      set
      {
        if (this.AsExternalId != value)
        {
          m_AsExternalId = value;
          this.Changed();
        }
      }
    }
    /// <summary>
    /// The nesting name of the column.
    /// </summary>
    [DefaultValue("")]
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryNesting")]
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyNesting")]
    public string NestingName
    {
      get
      {
        return m_NestingName;
      }
      set
      {
        if (this.m_NestingName != value)
        {
          this.m_NestingName = value;
          this.Changed();
        }
      }
    }
    
    /// <summary>
    /// Defines whether the column is nested.
    /// </summary>
    [DefaultValue(false)]
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryNesting")]
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyNested")]
    public bool Nested
    {
      get
      {
        return m_Nested;
      }
      set
      {
        if (this.m_Nested != value)
        {
          this.m_Nested = value;
          this.Changed();
        }
      }
    }
    #endregion
  }
}
