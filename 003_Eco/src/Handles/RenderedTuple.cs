/*
 * Two concrete tuples: one wraps a real element, the other has no element and reports itself as a
 * test tuple, so GetProperty gives it test properties.
 */
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.Handles
{
    public sealed class RenderedTuple : AbstractRenderedTuple
    {
        public RenderedTuple(IElement element, ITupleRenderingContext owner)
            : base(element, owner) {
        }
    }

    public sealed class RenderedTestTuple : AbstractRenderedTuple
    {
        public RenderedTestTuple(ITupleRenderingContext owner, int testData)
            : base(null, owner)
        {
        }
        public override bool IsTestTuple { get { return true; } }
    }
}
