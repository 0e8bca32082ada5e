/*
 * Lists the Set, Bag and Sequence collection kinds used by the parser core.
 */
namespace Eco.Ocl.ParserCore
{
  public enum CollectionKind
  {
    Set,
    Bag,
    Sequence
  }
}
