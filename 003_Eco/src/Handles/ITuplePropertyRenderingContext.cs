/*
 * Extends a rendering context with an element, per-property hooks for out-of-date and changed
 * notices, and a test-tuple flag.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Eco.Handles
{
  public interface ITuplePropertyRenderingContext : IRenderingContext, IElementProvider
  {
    void PropertyOutOfDate(string name);
    bool IsTestTuple { get; }
    void SignalPropertyChanged(string name);
  }
}
