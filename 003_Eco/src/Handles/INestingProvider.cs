/*
 * Looks up an INesting by its name through a string indexer.
 */
namespace Eco.Handles
{
  public interface INestingProvider
  {
    INesting this[string name] { get; }
  }
}
