using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// Transport format of a vertex: its kind and name, and for states the entry and exit actions,
  /// the representation and the nested regions.
  /// </summary>
  public class VertexTransport
  {
    private string m_Name = "";
    private VertexKind m_Kind = VertexKind.RegularState;
    private string m_Entry = "";
    private string m_Exit = "";
    private string m_Representation = "";
    private readonly List<RegionTransport> m_Regions = new List<RegionTransport>();

    /// <summary>
    /// Gets or sets the name of the vertex.
    /// </summary>
    public string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }

    /// <summary>
    /// Gets or sets the kind of the vertex.
    /// </summary>
    public VertexKind Kind
    {
      get { return m_Kind; }
      set { m_Kind = value; }
    }

    /// <summary>
    /// Gets or sets the body of the entry action, or an empty string.
    /// </summary>
    public string Entry
    {
      get { return m_Entry; }
      set { m_Entry = value; }
    }

    /// <summary>
    /// Gets or sets the body of the exit action, or an empty string.
    /// </summary>
    public string Exit
    {
      get { return m_Exit; }
      set { m_Exit = value; }
    }

    /// <summary>
    /// Gets or sets the representation of the state in its region's state attribute.
    /// </summary>
    public string Representation
    {
      get { return m_Representation; }
      set { m_Representation = value; }
    }

    /// <summary>
    /// Gets the regions nested in a regular state.
    /// </summary>
    public IList<RegionTransport> Regions
    {
      get { return m_Regions; }
    }
  }
}
