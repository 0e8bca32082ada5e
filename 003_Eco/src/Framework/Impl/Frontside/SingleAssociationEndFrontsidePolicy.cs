using System;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Common part of the policies of stored single-valued association ends: the value is the
    /// locator of the object linked to, and setting it goes through the cache, which keeps the
    /// opposite end in step.
    /// </summary>
    public abstract class SingleAssociationEndFrontsidePolicy : AssociationEndFrontsidePolicy
    {
        protected SingleAssociationEndFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }

        public override IProperty GetPropertyAdapter(DefaultFrontsideLocator locator)
        {
            return new ObjectReferencePropertyAdapter(locator, this);
        }

        /// <summary>
        /// The locator linked to, or null.
        /// </summary>
        public Locator RetrieveLocator(Locator locator)
        {
            EnsureContentsCurrent(locator);
            return (Locator)GetCache().GetCurrentValue(locator, Feature);
        }

        public override object RetrieveMemberValue(DefaultFrontsideLocator locator)
        {
            return ToFrontendObject(RetrieveLocator(locator));
        }

        public override void ApplyMemberValue(Locator locator, object value, bool CallerStateMachine)
        {
            EnsureWritable(locator);
            Locator target = ToLocator(locator, value);
            EnsureContentsCurrent(locator);
            Locator old = (Locator)GetCache().GetCurrentValue(locator, Feature);
            if (object.ReferenceEquals(old, target))
                return;
            SetLink(locator, old, target);
        }

        /// <summary>
        /// Links the object to target in place of old. The cache sets the opposite end of both.
        /// </summary>
        protected virtual void SetLink(Locator locator, Locator old, Locator target)
        {
            GetCache().SetCurrentValue(locator, Feature, target);
        }
    }
}
