using System.Collections.Generic;
using Eco.UmlRt;

namespace Eco.Handles
{
  /// <summary>
  /// Makes the tuple descriptors of the nested lists of a handle, from the nesting of the name
  /// when the handle has one, else with the default properties of the item type. One descriptor
  /// is made per nesting name and item type, and shared.
  /// </summary>
  public sealed class DescriptorFactory
  {
    private readonly NestingCollection m_Nestings;
    private readonly MemberVisibility m_MemberVisibility;
    private readonly bool m_DesignMode;
    private readonly bool m_SupportSorting;
    private readonly bool m_AllowNew;
    private readonly FilterMode m_FilterMode;
    private readonly Dictionary<string, RenderedTupleDescriptor> m_Descriptors = new Dictionary<string, RenderedTupleDescriptor>();

    public DescriptorFactory(NestingCollection nestings, MemberVisibility memberVisibility, bool designMode,
      bool supportSorting, bool allowNew, FilterMode filterMode)
    {
      m_Nestings = nestings;
      m_MemberVisibility = memberVisibility;
      m_DesignMode = designMode;
      m_SupportSorting = supportSorting;
      m_AllowNew = allowNew;
      m_FilterMode = filterMode;
    }

    /// <summary>
    /// The descriptor of the items of the type in the nesting of the name.
    /// </summary>
    public RenderedTupleDescriptor GetDescriptor(IClassifier itemType, string nestingName)
    {
      string key = nestingName + "|" + (itemType == null ? "" : itemType.Name);
      RenderedTupleDescriptor descriptor;
      if (!m_Descriptors.TryGetValue(key, out descriptor))
      {
        descriptor = new RenderedTupleDescriptor(new ItemStaticContext(m_Nestings.Owner, itemType));
        m_Descriptors.Add(key, descriptor);
        INesting nesting = m_Nestings[nestingName];
        if (nesting == null)
          descriptor.SetupProperties(null, true, false, false, false, m_MemberVisibility, this, m_DesignMode,
            NullRowMode.None, m_SupportSorting, m_AllowNew, m_FilterMode);
        else
          descriptor.SetupProperties(nesting.Columns, nesting.AddDefaultProperties, nesting.AddDefaultNestings, false, false,
            m_MemberVisibility, this, m_DesignMode, nesting.NullRowMode, m_SupportSorting, m_AllowNew, m_FilterMode);
      }
      return descriptor;
    }
  }
}
