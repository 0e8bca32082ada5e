namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// Transport format of a transition. Source and Target name vertices relative to the top-level
  /// region, for example "Idle" or "Busy.Work.Step".
  /// </summary>
  public class TransitionTransport
  {
    private string m_Source = "";
    private string m_Target = "";
    private string m_Trigger = "";
    private string m_Guard = "";
    private string m_Effect = "";

    /// <summary>
    /// Gets or sets the name of the source vertex.
    /// </summary>
    public string Source
    {
      get { return m_Source; }
      set { m_Source = value; }
    }

    /// <summary>
    /// Gets or sets the name of the target vertex.
    /// </summary>
    public string Target
    {
      get { return m_Target; }
      set { m_Target = value; }
    }

    /// <summary>
    /// Gets or sets the name of the trigger. An empty string means the transition has no trigger.
    /// </summary>
    public string Trigger
    {
      get { return m_Trigger; }
      set { m_Trigger = value; }
    }

    /// <summary>
    /// Gets or sets the guard expression, or an empty string.
    /// </summary>
    public string Guard
    {
      get { return m_Guard; }
      set { m_Guard = value; }
    }

    /// <summary>
    /// Gets or sets the body of the effect, or an empty string.
    /// </summary>
    public string Effect
    {
      get { return m_Effect; }
      set { m_Effect = value; }
    }
  }
}
