namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the state machine of a class: its top-level regions, with their states and transitions.
  /// </summary>
  public interface IStateMachine : IRegionContainer, IModelElement
  {
    /// <summary>
    /// Gets the attributes that hold the states of the regions, including those of the regions
    /// inherited from the super class's state machine.
    /// </summary>
    IAttributeCollection AllStateAttributes { get; }

    /// <summary>
    /// The vertex with the full name, or else the only vertex whose full name ends with the
    /// name's parts ("Busy.Work" finds "Main.Busy.Work"); null when none or several do.
    /// </summary>
    IVertex GetVertexByPartialName(string name);

    /// <summary>
    /// The region with the full name, or else the only region whose full name ends with the
    /// name's parts; null when none or several do.
    /// </summary>
    IRegion GetRegionByPartialName(string name);

    /// <summary>
    /// The trigger of the class with the name, or null.
    /// </summary>
    ITrigger GetTriggerByName(string name);
  }
}
