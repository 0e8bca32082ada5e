using System;
using Eco.Cache;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of the single-valued end that leads from an object to the link object of an
    /// association class. It is read-only: the link is made by creating the link object and
    /// removed by deleting it.
    /// </summary>
    public class ToInnerSingleFrontsidePolicy : SingleAssociationEndFrontsidePolicy
    {
        public ToInnerSingleFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }

        public override bool GetIsReadOnly(Locator locator)
        {
            return true;
        }

        protected override void SetLink(Locator locator, Locator old, Locator target)
        {
            throw new InvalidOperationException(string.Format("{0}.{1} leads to link objects; create or delete the link object instead", Feature.Owner.Name, Feature.Name));
        }
    }
}
