using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Handles
{
  /// <summary>
  /// The static context of the items of another context: the same types, services and variables,
  /// with self of the item type (the element type of a collection), or of a type given.
  /// </summary>
  public sealed class ItemStaticContext : IStaticContext
  {
    private readonly IStaticContext m_Context;
    private readonly IClassifier m_ItemType;

    public ItemStaticContext(IStaticContext context)
    {
      m_Context = context;
    }

    /// <summary>
    /// The context with self of the type given, as for the items of a nested list.
    /// </summary>
    public ItemStaticContext(IStaticContext context, IClassifier itemType)
    {
      m_Context = context;
      m_ItemType = itemType;
    }

    public IEcoTypeSystem TypeSystem
    {
      get { return m_Context.TypeSystem; }
    }

    public IOclTypeService OclTypeService
    {
      get { return m_Context.OclTypeService; }
    }

    public IOclPsTypeService OclPsTypeService
    {
      get { return m_Context.OclPsTypeService; }
    }

    public IActionLanguageTypeService ActionLanguageTypeService
    {
      get { return m_Context.ActionLanguageTypeService; }
    }

    public IExternalVariableList VariableList
    {
      get { return m_Context.VariableList; }
    }

    public IClassifier StaticUmlType
    {
      get { return m_ItemType ?? HandleUtils.ItemType(m_Context.StaticUmlType); }
    }
  }
}
