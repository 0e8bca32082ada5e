using System.Collections.Generic;
using Eco.Cache;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of a multi-valued end, opposite a single-valued one, of an association with an
    /// association class: adding makes a link object and removing deletes it.
    /// </summary>
    public class IndirectMultiSingleFrontsidePolicy : DirectMultiFrontsidePolicy
    {
        public IndirectMultiSingleFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }

        protected override void Link(Locator locator, Locator target)
        {
            CreateLinkObject(locator, target);
        }

        protected override void Unlink(Locator locator, Locator target)
        {
            DeleteLinkObjects(locator, target);
        }

        /// <summary>
        /// The links keep the order in which their link objects were made; no order numbers are
        /// written.
        /// </summary>
        protected override void PutInOrder(Locator locator, List<Locator> wanted)
        {
        }
    }
}
