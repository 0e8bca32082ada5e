/*
 * Grades how well an argument matches: a perfect match, conforming, or not conforming.
 */
namespace Eco.Ocl.Impl
{
  public enum ArgumentConformanceStatus
  {
    PerfectMatch, 
    Conforms, 
    DoesntConform
  }
}
