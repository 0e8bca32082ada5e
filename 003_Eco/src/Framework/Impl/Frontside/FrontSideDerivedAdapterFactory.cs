/*
 * Typed factory, closed over the element type by DerivedMultilinkFrontsidePolicy, that creates the
 * read-only FrontsideDerivedMultilinkAdapter for a derived association.
 */
using Eco.ObjectRepresentation;

namespace Eco.Framework.Impl.Frontside
{
    public class FrontSideDerivedAdapterFactory<T> : IFrontsideDerivedAdapterFactory where T : class, IEcoObject
    {
        public object Make(DefaultFrontsideLocator locator, DerivedMemberFrontsidePolicy policy)
        {
            return new FrontsideDerivedMultilinkAdapter<T>(locator, policy);
        }
    }
}
