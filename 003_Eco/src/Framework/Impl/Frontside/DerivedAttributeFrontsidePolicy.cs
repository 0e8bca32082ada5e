/*
 * Frontside policy for a derived attribute: reading values and refusing writes come from the
 * derived-member base, and this class only supplies an AttributePropertyAdapter bound to the
 * locator.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    public class DerivedAttributeFrontsidePolicy : DerivedMemberFrontsidePolicy
    {
        public DerivedAttributeFrontsidePolicy(IAttribute feature, ClassFrontsidePolicy owner)
            : base(feature, owner)
        {
        }

        public override IProperty GetPropertyAdapter(DefaultFrontsideLocator locator)
        {
            return new AttributePropertyAdapter(locator, this);
        }
    }
}
