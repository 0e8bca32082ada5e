using System;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// Base of the vertices of a state machine. A vertex adds itself to its region when it is created.
  /// </summary>
  public abstract class VertexImpl : UmlRtElement, IVertex
  {
    private readonly RegionImpl m_Container;
    private readonly TransitionCollection m_Outgoing = new TransitionCollection();

    /// <summary>
    /// Creates a vertex and adds it to its region. A name clash in the region is reported on the
    /// error logger.
    /// </summary>
    /// <param name="container">The region that holds the vertex.</param>
    /// <param name="name">The name of the vertex.</param>
    /// <param name="errorLogger">Receives the errors found when the vertex is added.</param>
    protected VertexImpl(RegionImpl container, string name, IErrorLogger errorLogger)
      : base(name)
    {
      if (container == null)
        throw new ArgumentNullException("container");
      m_Container = container;
      container.AddVertex(this, errorLogger);
    }

    /// <summary>
    /// Gets the region that holds the vertex.
    /// </summary>
    public IRegion Container
    {
      get { return m_Container; }
    }

    /// <summary>
    /// Gets the full name of the vertex: the full name of its region, a dot and its own name.
    /// </summary>
    public string FullStatemachineName
    {
      get { return m_Container.FullStatemachineName + "." + Name; }
    }

    /// <summary>
    /// Gets the transitions that leave the vertex, in the order they were built.
    /// </summary>
    public ITransitionCollection Outgoing
    {
      get { return m_Outgoing; }
    }

    /// <summary>
    /// Adds a transition created with this vertex as its source.
    /// </summary>
    internal void AddOutgoing(TransitionImpl transition)
    {
      m_Outgoing.Add(transition);
    }
  }
}
