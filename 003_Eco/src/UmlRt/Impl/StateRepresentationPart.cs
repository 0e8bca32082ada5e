using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// One part of the representation of a state: the value that a state attribute holds while the
  /// object is in the state.
  /// </summary>
  public class StateRepresentationPart : IStateRepresentationPart
  {
    private readonly IAttribute m_Attribute;
    private readonly object m_Value;

    /// <summary>
    /// Creates a part.
    /// </summary>
    /// <param name="attribute">The state attribute.</param>
    /// <param name="value">The value of the attribute, of the attribute's type.</param>
    public StateRepresentationPart(IAttribute attribute, object value)
    {
      m_Attribute = attribute;
      m_Value = value;
    }

    /// <summary>
    /// Gets the state attribute.
    /// </summary>
    public IAttribute Attribute
    {
      get { return m_Attribute; }
    }

    /// <summary>
    /// Gets the value that the attribute holds in the state.
    /// </summary>
    public object Value
    {
      get { return m_Value; }
    }
  }
}
