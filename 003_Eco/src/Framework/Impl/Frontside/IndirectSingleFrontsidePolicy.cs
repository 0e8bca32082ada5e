using Eco.Cache;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of a single-valued end of an association with an association class: setting it
    /// deletes the link object to the old target and makes one to the new target.
    /// </summary>
    public class IndirectSingleFrontsidePolicy : SingleAssociationEndFrontsidePolicy
    {
        public IndirectSingleFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }

        protected override void SetLink(Locator locator, Locator old, Locator target)
        {
            if (old != null)
                DeleteLinkObjects(locator, old);
            if (target != null)
                CreateLinkObject(locator, target);
        }
    }
}
