/*
 * Declares a handler signature with no parameters and no return value, so the notification carries
 * no data.
 */
namespace Eco.Handles
{
  public delegate void DisplayQueueNotEmptyEventHandler();
}
