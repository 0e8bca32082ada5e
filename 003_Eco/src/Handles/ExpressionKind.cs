/*
 * Distinguishes three kinds of expression text: Ocl, OclPs and EcoActionLanguage.
 */
namespace Eco.Handles
{
  public enum ExpressionKind
  {
    Ocl,
    OclPs,
    EcoActionLanguage
  }
}
