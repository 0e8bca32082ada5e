using System;

namespace Eco.Handles
{
  /// <summary>
  /// A value of a test row, shown in design mode where there are no elements: the column's name
  /// and number for text, the default of other value types, else null. Values set are dropped.
  /// </summary>
  public sealed class RenderedTupleTestProperty : AbstractRenderedTupleProperty
  {
    private readonly int m_Column;

    public RenderedTupleTestProperty(RenderedTuplePropertyDescriptor descriptor, ITuplePropertyRenderingContext owner, int column)
      : base(descriptor, owner)
    {
      m_Column = column;
    }

    protected override object DoGetValue()
    {
      Type type = m_Descriptor.PropertyType;
      if (type == typeof(string))
        return m_Descriptor.Name + m_Column;
      return type.IsValueType ? Activator.CreateInstance(type) : null;
    }

    public override void SetValue(object value)
    {
    }
  }
}
