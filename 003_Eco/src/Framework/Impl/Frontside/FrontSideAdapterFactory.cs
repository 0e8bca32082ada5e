/*
 * Typed factory that lets non-generic policy code create a FrontsideMultilinkAdapter for element
 * type T through the IFrontsideAdapterFactory interface.
 */
using Eco.ObjectRepresentation;

namespace Eco.Framework.Impl.Frontside
{
    public class FrontSideAdapterFactory<T> : IFrontsideAdapterFactory where T : class, IEcoObject
    {
        public object Make(DefaultFrontsideLocator locator, MultAssociationEndFrontsidePolicy policy)
        {
            return new FrontsideMultilinkAdapter<T>(locator, policy);
        }
    }
}
