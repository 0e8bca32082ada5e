using System;
using System.Globalization;
using Eco.UmlRt;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// Base of the states of a state machine: a state has entry and exit actions and may hold regions.
  /// </summary>
  public abstract class StateImpl : VertexImpl, IState, IEcoRegionContainer
  {
    private readonly RegionCollection m_Regions = new RegionCollection();
    private IActivity m_Entry = new OclActivity("");
    private IActivity m_Exit = new OclActivity("");
    /// <summary>
    /// Built on first use, when the state attributes' types are known.
    /// </summary>
    private StateRepresentationPartCollection m_Representation;

    /// <summary>
    /// Creates a state and adds it to its region.
    /// </summary>
    /// <param name="container">The region that holds the state.</param>
    /// <param name="name">The name of the state.</param>
    /// <param name="errorLogger">Receives the errors found when the state is added.</param>
    protected StateImpl(RegionImpl container, string name, IErrorLogger errorLogger)
      : base(container, name, errorLogger)
    {
    }

    /// <summary>
    /// Gets the regions nested in the state.
    /// </summary>
    public IRegionCollection Regions
    {
      get { return m_Regions; }
    }

    /// <summary>
    /// Gets the region container extension, which is the state itself.
    /// </summary>
    [Obsolete("All properties moved to IRegionContainer")]
    public IEcoRegionContainer EcoRegionContainer
    {
      get { return this; }
    }

    /// <summary>
    /// Gets or sets the action run when the state is entered; an empty action when none is set.
    /// </summary>
    public IActivity Entry
    {
      get { return m_Entry; }
      set { m_Entry = value ?? new OclActivity(""); }
    }

    /// <summary>
    /// Gets or sets the action run when the state is left; an empty action when none is set.
    /// </summary>
    public IActivity Exit
    {
      get { return m_Exit; }
      set { m_Exit = value ?? new OclActivity(""); }
    }

    /// <summary>
    /// Determines whether the state holds no regions.
    /// </summary>
    public bool IsSimple
    {
      get { return m_Regions.Count == 0; }
    }

    /// <summary>
    /// Determines whether the state holds more than one region.
    /// </summary>
    public bool IsOrthogonal
    {
      get { return m_Regions.Count > 1; }
    }

    /// <summary>
    /// Determines whether the state is a final state; false but for the final state.
    /// </summary>
    public virtual bool IsFinalState
    {
      get { return false; }
    }

    /// <summary>
    /// Determines whether a transition without a trigger leaves the state.
    /// </summary>
    public bool HasUntriggeredOutgoing
    {
      get
      {
        foreach (ITransition transition in Outgoing)
        {
          if (transition.Trigger == null)
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Gets the text that the state attribute of the state's region holds while the object is in
    /// the state: the Eco.Representation tagged value, or the state's name when it has none.
    /// </summary>
    public string RepresentationText
    {
      get
      {
        string result = EcoTaggedValues.Representation.GetValue(TaggedValues, "");
        if (string.IsNullOrEmpty(result))
          return Name;
        return result;
      }
    }

    /// <summary>
    /// Gets the attribute values that hold in the state: for the state's region and for each
    /// enclosing region that has a state attribute, that attribute with the representation of
    /// the state (or enclosing state) in it, innermost first. Entering the state writes them all,
    /// so the enclosing states are current too.
    /// </summary>
    public IStateRepresentationPartCollection Representation
    {
      get
      {
        if (m_Representation == null)
        {
          StateRepresentationPartCollection result = new StateRepresentationPartCollection();
          StateImpl state = this;
          while (state != null)
          {
            IAttribute attribute = state.Container.StateAttribute;
            if (attribute != null)
              result.Add(new StateRepresentationPart(attribute, ConvertRepresentation(attribute, state.RepresentationText)));
            state = state.Container.Container as StateImpl;
          }
          m_Representation = result;
        }
        return m_Representation;
      }
    }

    /// <summary>
    /// Converts the representation text to the type of the state attribute: a string stays as
    /// it is, an enumeration value is parsed by name, anything else is converted in the
    /// invariant culture.
    /// </summary>
    private static object ConvertRepresentation(IAttribute attribute, string text)
    {
      Type type = attribute.Type_ == null ? null : attribute.Type_.ObjectType;
      if (type != null)
        type = Nullable.GetUnderlyingType(type) ?? type;
      if (type == null || type == typeof(string) || type == typeof(object))
        return text;
      if (type.IsEnum)
        return Enum.Parse(type, text, true);
      return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Determines whether the state lies in one of the state's regions, at any depth. A state does
    /// not contain itself.
    /// </summary>
    public bool Contains(IState state)
    {
      return RegionImpl.AnyContains(m_Regions, state);
    }

    /// <summary>
    /// Adds a region nested in the state. A region with the name of one already added is reported
    /// and left out.
    /// </summary>
    public void AddRegion(RegionImpl region, IErrorLogger errorLogger)
    {
      if (region == null)
        throw new ArgumentNullException("region");
      if (m_Regions.GetItemByName(region.Name) != null)
        errorLogger.InitializationError(true, InterfacesStringRes.sStateMultipleRegionsSameName(FullStatemachineName, region.Name));
      else
        m_Regions.Add(region);
    }
  }
}
