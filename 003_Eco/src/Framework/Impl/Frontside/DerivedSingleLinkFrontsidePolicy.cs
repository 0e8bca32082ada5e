/*
 * Frontside policy for a derived single-valued association end: reads and the write refusal come
 * from the derived-member base, and properties are exposed through an
 * ObjectReferencePropertyAdapter.
 */
using Eco.Cache;
using Eco.Framework;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside {

	public class DerivedSingleLinkFrontsidePolicy : DerivedMemberFrontsidePolicy {

		public DerivedSingleLinkFrontsidePolicy(IAssociationEnd feature, ClassFrontsidePolicy owner) : base(feature, owner) {
		}

		public override IProperty GetPropertyAdapter(DefaultFrontsideLocator locator) {
            return new ObjectReferencePropertyAdapter(locator, this);
		}
	}
}
