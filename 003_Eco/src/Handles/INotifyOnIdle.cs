/*
 * Declares a single NotifyOnIdle callback that takes no arguments.
 */
namespace Eco.Handles
{
  public interface INotifyOnIdle
  {
    void NotifyOnIdle();
  }
}
