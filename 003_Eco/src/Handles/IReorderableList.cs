/*
 * Lets a list report whether it can move items, and move one from one index to another.
 */
namespace Eco.Handles
{
  public interface IReorderableList
  {
    bool SupportsMove { get; }
    void Move(int from, int to);
  }
}
