/*
 * Declares the handler signature that takes a sender and a ReverseDeriveEventArgs.
 */
namespace Eco.Handles
{
  public delegate void ReverseDeriveEventHandler(object sender, ReverseDeriveEventArgs e);
}
