using System;
using System.ComponentModel;
using Eco.Globalization;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Handles
{
  /// <summary>
  /// A variable that expressions use by its name; its value is the element of a handle, and its
  /// type the handle's static type.
  /// </summary>
  public sealed class OclVariable : IExternalVariable
  {
    private string m_VariableName = String.Empty;
    private ElementHandle m_ElementHandle;
    private OclVariableCollection m_Owner;

    public OclVariable()
    {
    }

    /// <summary>
    /// A variable of the same name and handle, in no collection.
    /// </summary>
    public OclVariable(OclVariable source)
    {
      if (source == null)
        throw new ArgumentNullException("source");
      m_VariableName = source.VariableName;
      m_ElementHandle = source.ElementHandle;
    }

    internal void SetOwner(OclVariableCollection owner)
    {
      m_Owner = owner;
    }

    private void Changed()
    {
      if (m_Owner != null)
        m_Owner.Changed();
    }

    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryOCL")]
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyVariableName")]
    [DefaultValue("")]
    public string VariableName
    {
      get { return m_VariableName; }
      set
      {
        if (value != m_VariableName)
        {
          NameValidator.AssertNameIsValid(value);
          if (m_Owner != null && !m_Owner.NameIsUnique(value))
            throw new InvalidOperationException(HandlesStringRes.sNameNotUnique(value));
          m_VariableName = value;
          Changed();
        }
      }
    }

    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryOCL")]
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyElementHandle")]
    [DefaultValue(null)]
    public ElementHandle ElementHandle
    {
      get { return m_ElementHandle; }
      set
      {
        if (value != m_ElementHandle)
        {
          m_ElementHandle = value;
          Changed();
        }
      }
    }

    /// <summary>
    /// The variable as expressions see it.
    /// </summary>
    [Browsable(false)]
    public IExternalVariable Variable
    {
      get { return this; }
    }

    /// <summary>
    /// True when the handle is the variable's handle or a root of it.
    /// </summary>
    internal bool LinksToHandle(ElementHandle handle)
    {
      if (m_ElementHandle == null)
        return false;
      RootedHandle rooted = m_ElementHandle as RootedHandle;
      return m_ElementHandle == handle || (rooted != null && rooted.IsRootLinkedTo(handle));
    }

    string IExternalVariable.Name
    {
      get { return m_VariableName; }
    }

    IElement IExternalVariable.Element
    {
      get { return m_ElementHandle == null ? null : m_ElementHandle.Element; }
    }

    IClassifier IExternalVariable.StaticUmlType
    {
      get { return m_ElementHandle == null ? null : m_ElementHandle.StaticUmlType; }
    }
  }
}
