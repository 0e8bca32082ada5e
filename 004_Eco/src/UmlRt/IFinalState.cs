namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a final state: reaching it completes the region that holds it (its Container).
  /// </summary>
  public interface IFinalState : IState
  {
  }
}
