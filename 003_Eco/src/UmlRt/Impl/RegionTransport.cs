using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// Transport format of a region: its name, the name of its state attribute, its vertices and its
  /// transitions. The StateMachineReader builds a RegionImpl from it.
  /// </summary>
  public class RegionTransport
  {
    private string m_Name = "";
    private string m_StateAttribute = "";
    private readonly List<VertexTransport> m_Vertexes = new List<VertexTransport>();
    private readonly List<TransitionTransport> m_Transitions = new List<TransitionTransport>();

    /// <summary>
    /// Gets or sets the name of the region.
    /// </summary>
    public string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }

    /// <summary>
    /// Gets or sets the name of the attribute that holds the state of the region. An empty string
    /// means the region has no state attribute.
    /// </summary>
    public string StateAttribute
    {
      get { return m_StateAttribute; }
      set { m_StateAttribute = value; }
    }

    /// <summary>
    /// Gets the vertices of the region.
    /// </summary>
    public IList<VertexTransport> Vertexes
    {
      get { return m_Vertexes; }
    }

    /// <summary>
    /// Gets the transitions of the region. Their ends are named relative to the top-level region.
    /// </summary>
    public IList<TransitionTransport> Transitions
    {
      get { return m_Transitions; }
    }
  }
}
