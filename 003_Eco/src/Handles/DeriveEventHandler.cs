/*
 * Declares the handler signature that takes a sender and a DeriveEventArgs.
 */
namespace Eco.Handles
{
  public delegate void DeriveEventHandler(object sender, DeriveEventArgs e);
}
