namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// Transport format of a top-level region of a state machine. A state machine is given as a
  /// collection of these; the names of transition ends are relative to the top-level region.
  /// </summary>
  public class StateMachineTransport : RegionTransport
  {
  }
}
