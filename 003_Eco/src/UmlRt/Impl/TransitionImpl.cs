using System;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// A transition between two vertices of a state machine. It adds itself to its region when it is
  /// created.
  /// </summary>
  public class TransitionImpl : ITransition
  {
    private readonly VertexImpl m_Source;
    private readonly VertexImpl m_Target;
    private ITrigger m_Trigger;
    private IActivity m_Guard = new OclExpression("");
    private IActivity m_Effect = new OclActivity("");

    /// <summary>
    /// Creates a transition and adds it to its region.
    /// </summary>
    /// <param name="region">The region that the transition belongs to.</param>
    /// <param name="source">The vertex that the transition leaves.</param>
    /// <param name="target">The vertex that the transition enters.</param>
    public TransitionImpl(RegionImpl region, VertexImpl source, VertexImpl target)
    {
      if (region == null)
        throw new ArgumentNullException("region");
      if (source == null)
        throw new ArgumentNullException("source");
      if (target == null)
        throw new ArgumentNullException("target");
      m_Source = source;
      m_Target = target;
      region.AddTransition(this);
      source.AddOutgoing(this);
    }

    /// <summary>
    /// Gets the vertex that the transition leaves.
    /// </summary>
    public IVertex Source
    {
      get { return m_Source; }
    }

    /// <summary>
    /// Gets the vertex that the transition enters.
    /// </summary>
    public IVertex Target
    {
      get { return m_Target; }
    }

    /// <summary>
    /// Gets or sets the trigger that fires the transition, or null if it fires without one.
    /// </summary>
    public ITrigger Trigger
    {
      get { return m_Trigger; }
      set { m_Trigger = value; }
    }

    /// <summary>
    /// Gets or sets the condition that must hold for the transition to fire; an empty body always
    /// holds.
    /// </summary>
    public IActivity Guard
    {
      get { return m_Guard; }
      set { m_Guard = value ?? new OclExpression(""); }
    }

    /// <summary>
    /// Gets or sets the action run when the transition fires.
    /// </summary>
    public IActivity Effect
    {
      get { return m_Effect; }
      set { m_Effect = value ?? new OclActivity(""); }
    }
  }
}
