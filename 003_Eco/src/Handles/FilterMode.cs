/*
 * Selects how filtering applies: not at all, by column, or by an Ocl expression.
 */
namespace Eco.Handles
{
  public enum FilterMode
  {
    None, 
    Column, 
    Ocl
  }
}
