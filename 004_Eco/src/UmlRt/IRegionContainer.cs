namespace Eco.UmlRt
{
  using System;

  /// <summary>
  /// Defines an element that holds regions.
  /// </summary>
  public interface IRegionContainer
  {
    /// <summary>
    /// Gets the regions.
    /// </summary>
    IRegionCollection Regions { get; }

    /// <summary>
    /// Gets the full name of the state machine.
    /// </summary>
    string FullStatemachineName { get; }

    /// <summary>
    /// Determines whether the container contains the specified state.
    /// </summary>
    bool Contains(IState state);

    /// <summary>
    /// Gets the region container extension.
    /// </summary>
    [Obsolete("All properties moved to IRegionContainer")]
    IEcoRegionContainer EcoRegionContainer { get; }
  }
}
