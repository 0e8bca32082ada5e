/*
 * Gives rendering code access to an Eco service provider.
 */
using System.Windows;
using Eco.ObjectRepresentation;

namespace Eco.Handles
{
  public interface IRenderingContext 
  {
    IEcoServiceProvider ServiceProvider { get; }
  }
}
