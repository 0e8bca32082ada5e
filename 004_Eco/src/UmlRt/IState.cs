namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a state in a region of a state machine. A state may hold regions of its own.
  /// </summary>
  public interface IState : IVertex, IRegionContainer
  {
  }
}
