/*
 * Adds a rendered tuple descriptor and an out-of-date notification to a rendering context.
 */
namespace Eco.Handles
{
  public interface ITupleRenderingContext : IRenderingContext
  {
    RenderedTupleDescriptor TupleDescriptor { get; }
    void PartOutOfDate();
  }
}
